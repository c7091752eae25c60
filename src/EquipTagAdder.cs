using InterMsg;
using UnityEngine;

/// <summary>
/// Puts the "better" corner tag on an equipment icon when the equipment beats the one worn in the
/// same slot (or the slot is empty); the tag is a child sprite "Tag" of the icon.
/// </summary>
public static class EquipTagAdder
{
    public static void AddTag(UITexture icon, int typeId)
    {
        InterItemDef def = EquipUtil.FindDesp(typeId);
        if (def != null)
            AddTag(icon, def);
    }

    public static void AddTag(UITexture icon, InterItemDef def)
    {
        InterItem worn;
        InterItemDef wornDef = new ItemTipPanelHelper().GetItemDef(def.mTypeID, 0, out worn);
        ShowTag(icon, InterItemDef.IsEquipment(def.mTypeID)
            && (wornDef == null || def.mComatEffectiveness > wornDef.mComatEffectiveness));
    }

    public static void AddTag(UITexture icon, InterItem item)
    {
        InterItem worn;
        new ItemTipPanelHelper().GetItemDef(item.mTypeID, 0, out worn);
        // A worn item is never tagged against itself.
        ShowTag(icon, InterItemDef.IsEquipment(item.mTypeID) && item.mPosition >= 0
            && (worn == null || item.mComat_effectiveness > worn.mComat_effectiveness));
    }

    static void ShowTag(UITexture icon, bool better)
    {
        if (icon == null)
            return;
        Transform tag = icon.transform.FindChild("Tag");
        if (tag == null)
        {
            if (!better)
                return;
            GameObject go = new GameObject("Tag");
            go.transform.parent = icon.transform;
            go.transform.localScale = Vector3.one;
            go.AddComponent<UISprite>().spriteName = "tag_better";
            tag = go.transform;
        }
        tag.gameObject.SetActive(better);
    }
}
