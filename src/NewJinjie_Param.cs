/*
 * Drives one row of the right-hand list. NewJinjie hands fn_SetItemParm a NewJinjieItemParam and a
 * click callback; labels and the icon are filled at once. When Name is empty, EquipUtil.GetDesp is
 * asked for the definition, and SetDesp colors the name by quality. OnClick and InvokeAction both
 * pass the row's GameObject and its param to the stored callback.
 */
using UnityEngine;
using System;

public class NewJinjietem :MonoBehaviour
{
    public NewJinjieItemUI itemUI;
    private NewJinjieItemParam itemParam;
    private InterMsg.InterItemDef itemDef;

    public delegate void OnItemClickEvent(GameObject go,NewJinjieItemParam param);
    private Action<GameObject,NewJinjieItemParam> itemClickEvent;
    void Start()
    {

    }

    #region 设置左右物品信息
    /// <summary>
    /// 设置左右物品信息
    /// </summary>
    /// <param name="itemParam"></param>
    /// <param name="itemClickEvent"></param>
    public void fn_SetItemParm(NewJinjieItemParam itemParam,Action<GameObject,NewJinjieItemParam> itemClickEvent)
    {
        this.itemParam = itemParam;
        // Callbacks are combined with +=, so calling this twice on one row makes each click fire
        // both.
        this.itemClickEvent += itemClickEvent;
        fn_SetLabels();
        fn_SetIconAndNumAndEffect();
        fn_GetItemName();
    }

    /// <summary>
    /// 设置icon和数量和特效
    /// </summary>
    private void fn_SetIconAndNumAndEffect()
    {
        itemUI.PreItem.AutoSetData(itemParam.PicID,itemParam.Num.ToString());
        itemUI.PreItem.IsNoNeedTip = true;
    }

    /// <summary>
    /// 设置绿色材料物品的文字部分
    /// </summary>
    private void fn_SetLabels()
    {
        itemUI.ItemName.text = itemParam.Name;
        itemUI.Tips.text = itemParam.Tips;
    }

    /// <summary>
    /// 获得右侧物品的名称
    /// </summary>
    private void fn_GetItemName()
    {
        // NewJinjie leaves Name at its empty default, so its rows always fetch the name this way.
        if(string.IsNullOrEmpty(itemParam.Name))
        {
            EquipUtil.GetDesp(itemParam.PicID,new EquipUtilHelper.GetDespCallBack(SetDesp),null);
        }
    }

    /// <summary>
    /// 根据品质设置名字
    /// </summary>
    /// <param name="go"></param>
    private void fn_SetItemName(int quality)
    {
         // Quality 1 to 5 picks an NGUI color tag and anything else stays white; "[-]" closes the
         // tag. For example, quality 3 gives "[fffa00]Name[-]".
         string color = "[ffffff]";
        switch (quality)
        {
            case 1:
                color = "[00b1ff]";//"蓝色";
                break;
            case 2:
                color = "[f100ff]";//"紫色";
                break;
            case 3:
                color = "[fffa00]";//"金色";
                break;
            case 4:
                color = "[ff8400]";//"橘色";
                break;
            case 5:
                color = "[ff0000]";//"红色";
                break;
            default:
                color = "[ffffff]";
                break;
        }

        // Relies on itemDef having been stored first, as SetDesp does before calling this.
        itemUI.ItemName.text = color + itemDef.mName + "[-]";
    }
    #endregion

    /// <summary>
    /// 设置右侧装备的名字
    /// </summary>
    /// <param name="go"></param>
    
    private void SetDesp(InterMsg.InterItemDef itemDef, object param)
    {
        if (itemDef != null)
        {
            this.itemDef = itemDef;
            fn_SetItemName(itemDef.mQuality);
        }
    }
    #region 设置按钮状态
    /// <summary>
    /// 设置按钮状态
    /// </summary>
    private void fn_SetBtn()
    {
        if(!itemParam.IsHaveBtn)
        {
            itemUI.BtnOnj.SetActive(false);return;
        }
    }
    #endregion
    /// <summary>
    /// 统一点击事件
    /// </summary>
    void OnClick()
    {
        InvokeAction();
    }
    /// <summary>
    /// 手动调用
    /// </summary>
    public void InvokeAction()
    {
        // Rows never given a callback, such as NewJinjie's empty padding rows, ignore clicks.
        if (itemClickEvent != null)
            itemClickEvent(gameObject,itemParam);
    }

    void OnDestroy()
    {
        if(gameObject != null)
        {
            Destroy(gameObject);
        }
    }
}

/// <summary>
/// Row data built by NewJinjie, which fills PicID, Tips, pos and BackToLua; the click callback
/// passes BackToLua on to IconTalk.
/// </summary>
public class NewJinjieItemParam
{
    public int PicID;
    public int Num;
    public int PriceType;
    public int price;
    public int pos;
    public bool IsHaveBtn;
    public string Name = string.Empty;
    public string Tips = string.Empty;
    public string ButtonText = string.Empty;
    public string BackToLua = string.Empty;
}
