/*
 * Fills item tips. TipStringNeedHander spreads a '_'-separated text over two labels and stores
 * them in a TipsItem. CheckRoleId and GetItemDef map an item type to the equipment slot it would
 * occupy and search the main character's items for what is worn there. Both derive the kind as
 * typeId / 10000 and apply the same slot rules.
 */
using System.Collections.Generic;
using UnityEngine;
using InterMsg;

public class ItemTipPanelHelper
{
    public ItemTipPanelHelper()
    {
    }
    //处理后台传过来的前台要显示的文字      
    //确保tspItem的label文本已经初始化成空，否则此文件中的代码将不对其余label的文本做任何改变
    public TipsItem TipStringNeedHander( TipsItem tipsItem, string param, List<UILabel> labels)
    {
        //炼化需求物是要有两行值，炼化需求和炼化需求物名称，其他需求物都一行值
        //字符串用‘_’分开 1个表示 一行显示 2表示各占一行 以此类推
        string[] stringComponents = param.Split( new char[] { '_' },  System.StringSplitOptions.RemoveEmptyEntries );
        UILabel label1 = null;
        UILabel label2 = null;
        
        // With a single label, a second one is cloned beside it under the same parent and appended
        // to the caller's list, so a later call with that list reuses the clone. An empty list
        // fails at labels[0].
        if(labels.Count>1)
        {
            label1 = labels[0];
            label2 = labels[1];
        }
        else
        {
                //需求物品字符串特殊处理
                label1 = labels[0];
            //克隆一个新的label
             label2 = GameObject.Instantiate(label1.gameObject).GetComponent<UILabel>();
             label2.gameObject.transform.parent = label1.gameObject.transform.parent;
            label2.gameObject.transform.localScale = Vector3.one;
            labels.Add(label2);
        }
        
        
         label1.text = string.Empty;
         label2.text = string.Empty;
        
        // Empty segments are dropped before counting. One or two parts go one per label; three or
        // four pair up with a blank line between. For example, "a_b_c" gives label1 "a\n\nb" and
        // label2 "c". Zero or more than four parts leave both labels empty.
        switch(stringComponents.Length)
        {
            case 1:
                label1.text = stringComponents[0];
                break;
            case 2:
                label1.text = stringComponents[0];
                label2.text=  stringComponents[1];
                break;
            case 3:
                label1.text = stringComponents[0]+"\n\n"+stringComponents[1];
                label2.text = stringComponents[2];
                break;
            case 4:
                label1.text = stringComponents[0]+"\n\n"+stringComponents[1];
                label2.text = stringComponents[2]+"\n\n"+stringComponents[3];
                break;
        }
         tipsItem.mDesp = label1;
        tipsItem.mDesp1 = label2;
        
         tipsItem.mDesp.fontSize = 22;
        tipsItem.mDesp1.fontSize = 22;
        
        return tipsItem;
    }

    /// <summary>
    /// Returns the mTypeID of the item worn in the slot matching typeId. It returns 0 when the kind
    /// isn't equipment, the slot works out to 0, or nothing is there.
    /// </summary>
    public int CheckRoleId(int typeId, int keyPos)
    {
        int pos = 0;
        int roleId = 0;

        // Example: typeId 30015 gives kind 3, and with keyPos 0 the slot is -6.
        int kind = typeId / 10000;

        if (CheckEquip(kind) || CheckSpiritEquip(kind) || CheckMountEquip(kind))
        {
            if (kind == 5)
            {
                // Kinds 5 and 6 alone have a second slot. keyPos 0 gives -10 or -12, the same as
                // -2 × kind; any other keyPos gives -11 or -13. For other kinds a nonzero keyPos
                // yields 0 and returns early.
                pos = (keyPos == 0) ? -10 : -11;
            }
            else if (kind == 6)
            {
                pos = (keyPos == 0) ? -12 : -13;
            }
            else
            {
                pos = (keyPos == 0) ? (-kind * 2) : 0;
            }
        }

        if (pos == 0)
        {
            return roleId;
        }

        // The item dictionary is locked while it is enumerated, and the first item whose mPosition
        // equals the slot wins.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem itmp in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (itmp.mPosition == pos)
                {
                    roleId = itmp.mTypeID;
                    break;
                }
            }
        }
        return roleId;

    }

    //获取身上对应的装备
    public InterMsg.InterItemDef GetItemDef(int typeId, int keyPos, out InterMsg.InterItem item)
    {
        int pos = 0;

        // item stays null unless a worn item is found. The result is that item's definition from
        // mItemDesp2, keyed by its type ID.
        item = null;

        if (!InterMsg.InterItemDef.IsEquipment(typeId) && !InterMsg.InterItemDef.IsMagicEquipment(typeId))
        {
            return null;
        }

        // Same kind-to-slot mapping as CheckRoleId; kinds outside these cases keep slot 0 and
        // return null.
        switch (typeId / 10000)
        {
            case 2:
            case 3:
            case 4:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
            case 31:
            //添加坐骑装备对应操作
            case 42:
            case 43:
            case 61:
            case 62:
            case 63:
            case 64:
                pos = (keyPos == 0) ? (-(typeId / 10000 * 2)) : 0;
                break;
            case 5:
                pos = (keyPos == 0) ? -10 : -11;
                break;
            case 6:
                pos = (keyPos == 0) ? -12 : -13;
                break;
        }

        if (pos == 0)
        {
            return null;
        }

        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterMsg.InterItem itmp in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (itmp.mPosition == pos)
                {
                    item = itmp;
                    // The definition is read while the item dictionary and mItemDesp2 are both
                    // locked, taken in that order.
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        return Global.mInterClient.mItemDesp2[itmp.mTypeID];
                    }
                }
            }
        }

        return null;
    }

    //装备栏位判断
    private bool CheckEquip(int kind)
    {
        // Kinds 2–12, 31, 42 and 43 count here; 15–22 and 61–64 are covered by the next two
        // checks.
        if (kind >= 2 && kind <= 12)
        {
            return true;
        }

        if (kind == 31)
        {
            return true;
        }

        if (kind == 42 || kind == 43)
        {
            return true;
        }

        return false;
    }

    private bool CheckSpiritEquip(int kind)
    {
        if (kind >= 15 && kind <= 22)
        {
            return true;
        }

        return false;
    }

    //坐骑装备栏位判断
    private bool CheckMountEquip(int kind)
    {
        if (( kind >= 61 && kind <= 64))
        {
            return true;
        }
        return false;
    }
}

//Tip组件
//后天过来的tip数据应该显示在什么位置
public class TipsItem
{
    //tip组件的标识
    public enum TipsType
    {
        //需求物，可能有多个位置
        Need,
        
        //通用组件，图标+描述
        Normal,
        
        //升级次数,星星
        UpgradeCount,

        //宝石tip，图标+名称
        Stone,
		
		//分割线，id 工具类中 常量
		Separated
    }
	//文本组件
    public UILabel mDesp =null;
	//文本组件1
    public UILabel mDesp1 = null;
	//分割线组件
	public UISprite mSeparatedSprite = null;
	//tip类型
    public TipsType mTipsType = TipsType.Normal; 
    
    //宝石类型拥有多个图标，此列表最多拥有2个
    public List<Transform> mStoneItemList =null;
    
    //升级次数，最大值为3，显示到第几位是第几个图片的voisble=freshMy
    public List<UISprite> mUpgradeCountList = null;
}
