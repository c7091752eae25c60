using InterMsg;
using UnityEngine;

/// <summary>
/// A reward or material icon: an item's icon, quality glow, name and count (or a picture given by
/// its path). A click opens the item tip unless IsNoNeedTip is set.
/// </summary>
public class RewardItem : MonoBehaviour
{
    public UITexture Img;
    public UISprite Effect;
    public UILabel Name;
    public UILabel Num;
    public bool IsNoNeedTip;

    int mTypeID;

    public void AutoSetData(int typeId)
    {
        AutoSetData(typeId, string.Empty);
    }

    /// <summary>Shows item typeId; a count of "" or "0" shows no number.</summary>
    public void AutoSetData(int typeId, string num)
    {
        mTypeID = typeId;
        SetNum(num);
        EquipUtil.GetDesp(typeId, OnDesp, typeId);
    }

    /// <summary>Shows the picture at path (relative to the resource address) with a name and a count.</summary>
    public void AutoSetData(string path, string name, string num)
    {
        mTypeID = 0;
        Name.text = name;
        SetNum(num);
        EquipUtil.AddItemEffect(Effect, string.Empty);
        EquipUtil.LoadTexture(Img, path);
    }

    /// <summary>
    /// Shows "have/need" (or, when isShowHave is false, only need), green when have covers need
    /// and red when it does not.
    /// </summary>
    public void SetCurNum(string have, string need, UILabel.Effect effect, int fontSize, bool isShowHave)
    {
        long h, n;
        long.TryParse(have, out h);
        long.TryParse(need, out n);
        string color = h >= n ? "[00ff00]" : "[ff0000]";
        Num.text = color + (isShowHave ? have + "/" + need : need) + "[-]";
        Num.effectStyle = effect;
        Num.fontSize = fontSize;
        Num.gameObject.SetActive(true);
    }

    public void setEmpty()
    {
        mTypeID = 0;
        Img.mainTexture = null;
        Name.text = string.Empty;
        Num.text = string.Empty;
        EquipUtil.AddItemEffect(Effect, string.Empty);
    }

    void SetNum(string num)
    {
        bool show = !string.IsNullOrEmpty(num) && num != "0";
        Num.text = show ? num : string.Empty;
    }

    void OnDesp(InterItemDef def, object param)
    {
        if ((int)param != mTypeID)
            return;
        Name.text = EquipUtil.GetEffectColorCode(def.mQuality) + def.mName + "[-]";
        EquipUtil.AddItemEffect(Effect, def.mQuality);
        EquipUtil.LoadIcon(Img, def);
    }

    void OnClick()
    {
        if (!IsNoNeedTip && mTypeID > 0)
            ItemTipPanel.Instance.Init(null, mTypeID, string.Empty, true, true, -1);
    }
}
