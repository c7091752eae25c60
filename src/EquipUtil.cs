using InterMsg;
using UnityEngine;

/// <summary>
/// Item helpers shared by the item widgets: descriptions (cached in mItemDesp2 or asked from the
/// server), icons, quality colours and glows, the broken mark and the bag check.
/// </summary>
public static class EquipUtil
{
    // Quality 1 blue, 2 purple, 3 golden, 4 orange, 5 red (the colours the refine and advance pages
    // give them); any other quality is white and has no glow.
    static readonly string[] EffectColors = { "", "blue", "purple", "golden", "orange", "red" };
    static readonly string[] ColorCodes = { "ffffff", "00b1ff", "f100ff", "fffa00", "ff8400", "ff0000" };

    public static InterItemDef FindDesp(int typeId)
    {
        InterItemDef def;
        lock (Global.mInterClient.mItemDesp2)
        {
            Global.mInterClient.mItemDesp2.TryGetValue(typeId, out def);
        }
        return def;
    }

    /// <summary>
    /// Hands the description of typeId to callBack: at once when it is known, otherwise after
    /// GetItemDesp has brought it.
    /// </summary>
    public static void GetDesp(int typeId, EquipUtilHelper.GetDespCallBack callBack, object param = null)
    {
        InterItemDef def = FindDesp(typeId);
        if (def != null)
            callBack(def, param);
        else
            EquipUtilHelper.Wait(typeId, callBack, param);
    }

    static int QualityIndex(int quality)
    {
        return quality > 0 && quality < EffectColors.Length ? quality : 0;
    }

    /// <summary>The glow colour of a quality; "" when the quality has no glow.</summary>
    public static string GetEffectColor(int quality)
    {
        return EffectColors[QualityIndex(quality)];
    }

    /// <summary>The NGUI colour tag of a quality, e.g. "[f100ff]" for purple.</summary>
    public static string GetEffectColorCode(int quality)
    {
        return "[" + ColorCodes[QualityIndex(quality)] + "]";
    }

    public static Color GetEffectLabelColor(int quality)
    {
        int rgb = System.Convert.ToInt32(ColorCodes[QualityIndex(quality)], 16);
        return new Color((rgb >> 16 & 0xff) / 255f, (rgb >> 8 & 0xff) / 255f, (rgb & 0xff) / 255f);
    }

    public static void AddItemEffect(UISprite effect, int quality)
    {
        AddItemEffect(effect, GetEffectColor(quality));
    }

    /// <summary>
    /// Shows the glow of a colour on the sprite (its sprite is the colour's name in the item effect
    /// atlas); "" hides it.
    /// </summary>
    public static void AddItemEffect(UISprite effect, string color)
    {
        if (effect == null)
            return;
        if (effect.atlas == null && Global.uiMsgReceive != null)
            effect.atlas = Global.uiMsgReceive.Res_ItemEffect;
        effect.spriteName = color;
        effect.enabled = !string.IsNullOrEmpty(color);
    }

    /// <summary>The corner X marks an item whose durability is used up.</summary>
    public static void SetSpriteXActive(GameObject spriteX, InterItem item)
    {
        if (spriteX == null)
            return;
        bool broken = item != null && item.mDuraMax > 0 && item.mDuration <= 0;
        if (spriteX.activeSelf != broken)
            spriteX.SetActive(broken);
    }

    /// <summary>Loads the icon of an item (data/i/ICON.png) into tex.</summary>
    public static void LoadIcon(UITexture tex, InterItemDef def)
    {
        LoadTexture(tex, "data/i/" + ToolsID2String.tran(def.mIconID) + ".png");
    }

    /// <summary>Loads the picture at path (relative to the resource address) into tex, unless tex is gone by then.</summary>
    public static void LoadTexture(UITexture tex, string path)
    {
        Global.netload.LoadData(path, SetTexture, tex);
    }

    static void SetTexture(object bytes, object tex)
    {
        if (bytes != null)
            ((UITexture)tex).mainTexture = Global.byte2texture((byte[])bytes);
    }

    public static bool IsItemInBag(InterItem item)
    {
        return item != null && InterItemDef.IsPosInBag(item.mPosition);
    }
}
