using System.Collections.Generic;
using System.Text;
using InterMsg;
using UnityEngine;

/// <summary>
/// The item tip: the item's name in its quality colour, its attributes and, when asked to compare,
/// the item worn in the same slot. Callers add buttons with InitButton; closing the tip hides them
/// and the caller's selection mark (mTargetTip).
/// </summary>
public class ItemTipPanel : MonoBehaviour
{
    static ItemTipPanel mInstance;

    public UITexture mIcon;
    public UILabel mName;
    public UILabel mAttr;
    public UILabel mWorn;
    public Transform mButtons;
    public GameObject mTargetTip;

    InterItem mItem;
    bool mIsCompare;
    int mTypeID;
    string mWaitName;

    /// <summary>The one tip, built from the prefab ItemPrefab/ItemTipPanel under the UI root on first use.</summary>
    public static ItemTipPanel Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject go = Instantiate(Resources.Load("ItemPrefab/ItemTipPanel", typeof(GameObject))) as GameObject;
                go.name = "ItemTipPanel";
                if (Global.mUIReceive != null)
                    go.transform.parent = Global.mUIReceive.transform;
                go.transform.localScale = Vector3.one;
                mInstance = go.GetComponent<ItemTipPanel>();
                mInstance.HideButtons();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Shows item (or, without one, the type typeId, or with typeId 0 the item named name).
    /// isCompare adds the worn item of the same slot. isShowAll and targetId (the owner, -1 the
    /// player) change nothing in this tip.
    /// </summary>
    public void Init(InterItem item, int typeId, string name, bool isCompare = true, bool isShowAll = true, int targetId = -1)
    {
        gameObject.SetActive(true);
        mItem = item;
        mIsCompare = isCompare;
        mWaitName = null;
        mName.text = string.Empty;
        mAttr.text = string.Empty;
        mWorn.text = string.Empty;
        mIcon.mainTexture = null;
        if (item != null)
            typeId = item.mTypeID;
        mTypeID = typeId;
        if (typeId == 0 && !string.IsNullOrEmpty(name))
        {
            InterItemDef def = FindByName(name);
            if (def != null)
                Show(def, null);
            else
            {
                mWaitName = name;
                Global.mInterClient.GetItemDesp(0, name);
            }
            return;
        }
        EquipUtil.GetDesp(typeId, Show, null);
    }

    /// <summary>Shows the buttons named by the keys; a click runs the callback and closes the tip.</summary>
    public void InitButton(Dictionary<string, ItemTipButtonMsg.ClickCallBack> buttons)
    {
        foreach (Transform t in mButtons)
        {
            ItemTipButtonMsg msg = t.GetComponent<ItemTipButtonMsg>();
            if (msg != null && buttons.ContainsKey(t.name))
            {
                msg.mCallBack = buttons[t.name];
                t.gameObject.SetActive(true);
            }
        }
    }

    public void Close()
    {
        HideButtons();
        if (mTargetTip != null)
            mTargetTip.SetActive(false);
        mTargetTip = null;
        mWaitName = null;
        gameObject.SetActive(false);
    }

    void HideButtons()
    {
        foreach (Transform t in mButtons)
        {
            ItemTipButtonMsg msg = t.GetComponent<ItemTipButtonMsg>();
            if (msg != null)
                msg.mCallBack = null;
            t.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (mWaitName == null)
            return;
        InterItemDef def = FindByName(mWaitName);
        if (def != null)
        {
            mWaitName = null;
            Show(def, null);
        }
    }

    static InterItemDef FindByName(string name)
    {
        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (InterItemDef def in Global.mInterClient.mItemDesp2.Values)
            {
                if (def.mName == name)
                    return def;
            }
        }
        return null;
    }

    void Show(InterItemDef def, object param)
    {
        // A description asked for an earlier item arrives too late to be shown.
        if (mTypeID != 0 && def.mTypeID != mTypeID)
            return;
        InterItem item = mItem;
        string title = EquipUtil.GetEffectColorCode(def.mQuality) + def.mName + "[-]";
        if (item != null && item.mUpgradeCount > 0)
            title += " +" + item.mUpgradeCount;
        mName.text = title;
        mAttr.text = Attributes(def, item);
        if (mIsCompare && (item == null || item.mPosition >= 0))
        {
            InterItem worn;
            InterItemDef wornDef = new ItemTipPanelHelper().GetItemDef(def.mTypeID, 0, out worn);
            if (wornDef != null)
                mWorn.text = "已装备: " + wornDef.mName + "\n" + Attributes(wornDef, worn);
        }
        EquipUtil.LoadIcon(mIcon, def);
    }

    static string Attributes(InterItemDef def, InterItem item)
    {
        StringBuilder sb = new StringBuilder();
        Range(sb, "攻击", def.mDC, def.mDCMax);
        Range(sb, "魔法", def.mMC, def.mMCMax);
        Range(sb, "道术", def.mSC, def.mSCMax);
        Range(sb, "防御", def.mAC, def.mACMax);
        Range(sb, "魔防", def.mMAC, def.mMACMax);
        if (def.mMaxHp > 0) sb.Append("生命 ").Append(def.mMaxHp).Append('\n');
        if (def.mLuck > 0) sb.Append("幸运 +").Append(def.mLuck).Append('\n');
        if (def.mCritRate > 0) sb.Append("暴击 +").Append(def.mCritRate).Append('\n');
        if (item != null && item.mDuraMax > 0)
            sb.Append("持久 ").Append(item.mDuration).Append('/').Append(item.mDuraMax).Append('\n');
        int power = item != null ? item.mComat_effectiveness : def.mComatEffectiveness;
        if (power > 0) sb.Append("战斗力 ").Append(power).Append('\n');
        return sb.ToString().TrimEnd('\n');
    }

    static void Range(StringBuilder sb, string name, int min, int max)
    {
        if (min > 0 || max > 0)
            sb.Append(name).Append(' ').Append(min).Append('-').Append(max).Append('\n');
    }
}
