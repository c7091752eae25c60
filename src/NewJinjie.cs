/*
 * Runs an item-upgrade panel driven by string messages. Awake registers for NPCTALK messages and
 * sends "100". Window 202 messages are routed by talkid: 0 builds the right-hand list and
 * auto-selects the first row, which sends that row's reply string. 1 fills the left side: current
 * and next item icons, attribute labels and material counts. 2 plays the success effect. All state
 * for the current selection lives in param, which is rebuilt with the list, filled by parsing and
 * by GetDesp callbacks, and read by fn_CompareAtt one second later and by fn_OnJinjie_Click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NewJinjie : MonoBehaviour { 

    private const int max_empty_item_count = 5;	// 右侧装备列表最长长度
    public NewJinjieUI ui;
    /// <summary>
    /// Holds the item ids and reply string from fn_ParseLeftMsg plus the item definitions set later
    /// by SetDesp and SetNextDesp; replaced wholesale whenever the right list is rebuilt.
    /// </summary>
    private NewJinjieParam param = new NewJinjieParam();

    private void Awake()
    {
        // The same method group must be passed to RemoveListener in OnDestroy so the registration
        // is dropped when the panel goes away.
        ZalvaNo.MsgDispatch.AddListener ((int)MsgID.NPCTALK, OnNpcTalkWindow);
		// The panel gets its content only from NPCTALK messages handled in OnNpcTalkWindow;
		// nothing is shown until one for window 202 is dispatched.
		fn_TalkToLua("100");
    }

    private void OnDestroy()
    {
        ZalvaNo.MsgDispatch.RemoveListener ((int)MsgID.NPCTALK, OnNpcTalkWindow);
    }

    private void OnNpcTalkWindow(object param)
    {
        // The payload is cast directly, so windowid and talkid must be boxed ints and msg a
        // string, or the casts throw.
        Dictionary<object, object> dictionary = (Dictionary<object, object>)param;

        int windowId = (int)dictionary["windowid"];
		// Only window 202 is handled; every other NPCTALK message is ignored here.
		if(windowId == 202)
        {
            int id = (int)dictionary["talkid"];
            string message = (string)dictionary["msg"];
            fn_SetData(id, message);
        }

    }

    #region 界面内容解析
    /// <summary>
    /// 根据不同的类型解析相关内容
    /// </summary>
    /// <param name="talkid"></param>
    public void fn_SetData(int talkid, string msg)
    {
        // Any other talkid falls through the switch and changes nothing.
        switch (talkid)
        {
            case 0: //装备初始化
                fn_ParseRightMsg(msg);
                break;

            case 1: //材料装备  
                fn_ParseLeftMsg(msg);
                break;
            case 2: //进阶成功
                fn_SucessAnie();
                break;
        }
    }

    /// <summary>
    /// 解析材料信息
    /// </summary>
    public void fn_ParseLeftMsg(string msg)
    {
        // Expected shape is "cur_next#pic_count|pic_count#reply". For example,
        // "100_101#19000_500|2001_3#abc" gives ids 100 and 101, two material rows and backToLua
        // "abc"; anything after a '?' is dropped first by CutMsgWithChar.
        string[] allparam = CutMsgWithChar(msg,'#');
        string[] curAndNextPicId = CutMsgWithChar(allparam[0],'_');

        //材料和物品
        if (curAndNextPicId.Length > 1)
        {
            param.curItemID = curAndNextPicId[0];
            param.nextItemID = curAndNextPicId[1];

            fn_SetLeftAndRightItem(curAndNextPicId[0], curAndNextPicId[1]);
        }
        else//只有材料
        {
            // With a single id there is no next item: nextItemDef is cleared so fn_CompareAtt
            // returns early, and the next-column labels and all arrows are blanked here instead.
            param.curItemID = curAndNextPicId[0];
            param.nextItemID = null;
            param.nextItemDef = null;
            foreach (UILabel att in ui.nextAtt) att.text = string.Empty;
            foreach (GameObject arrow in ui.Arrows) arrow.SetActive(false);
            fn_SetLeftAndRightItem(curAndNextPicId[0],string.Empty);
        }

        // The comparison is scheduled by method name one second later, giving the GetDesp
        // callbacks time to store both definitions; if either is still missing then, fn_CompareAtt
        // does nothing.
        fn_GetCurAndNextAtt();
        Invoke("fn_CompareAtt",1);
        string[] stuffs = CutMsgWithChar(allparam[1], '|');
        fn_HideObj(ui.StuffItemTran,string.Empty);
        for (int i = 0; i < stuffs.Length; i++)
        {
            // Material icons go left to right, 117 units apart: the third material sits at x =
            // 234.
            RewardItem item = CreatRightItem(ui.StuffItemTran,new Vector3((117 * i), 0, 0),ui.StuffItemPrefab.gameObject).GetComponent<RewardItem>();
            string[] allInfo = stuffs[i].Split('_');
            int pic = int.Parse(allInfo[0]);
            item.AutoSetData(pic);
            // The owned amount is the currency balance for the four currency ids, otherwise the
            // summed stack count in the inventory.
            int num = GetItemNum(int.Parse(allInfo[0]));
            string curNum = num.ToString();
            if(IsMoneyID(pic))
            {
                item.SetCurNum(curNum, allInfo[1], UILabel.Effect.Outline, 20, false);
            }
            else
            {
                item.SetCurNum(curNum, allInfo[1], UILabel.Effect.Outline, 20, true);
            }
        }

        // The third '#' segment is kept as the string fn_OnJinjie_Click sends, so the message must
        // have at least three segments.
        param.backToLua = allparam[2];
    }

    /// <summary>
    /// 根据信息创建出右侧列表
    /// </summary>
    private void fn_ParseRightMsg(string msg)
    {
        // A new param discards the previous ids, reply string and definitions, so the action
        // button sends nothing until a talkid 1 message arrives.
        param = new NewJinjieParam();
        
        // Keeps the child named "Selected" and destroys every other old row; Unity defers Destroy
        // to the end of the frame, so the old rows still exist during this call.
        fn_HideObj(ui.RightItemsTran,"Selected");
        ui.RightEquips.Clear();
        string[] items = CutMsgWithChar(msg,'#');
        // CutMsgWithChar returns null when the message is only separators, so the placeholder
        // layout is shown instead.
        if (items == null)
        {
            fn_RightEmpty(); return;
        }

        int index = 0;
        for (int i = 0; i < items.Length; i++)
        {
            // Each entry is "pic_pos_reply". For example, "3001_2_xyz" gives PicID 3001, pos 2 and
            // BackToLua "xyz".
            string[] allParam = CutMsgWithChar(items[i],'_');
            // Rows stack downward 125 units apart, with row i at y = -125 * i.
            NewJinjietem temp = CreatRightItem(ui.RightItemsTran,new Vector3(0,-125*i),ui.RightItemPrefab).GetComponent<NewJinjietem>();

            if(temp != null)
            {
                NewJinjieItemParam itemP = new NewJinjieItemParam();
                itemP.PicID = int.Parse(allParam[0]);
                itemP.Tips = "点击放入";
                itemP.pos = int.Parse(allParam[1]);
                itemP.BackToLua = allParam[2];

                temp.fn_SetItemParm(itemP,fn_OnItemClik);
                ui.RightEquips.Add(temp);
                // Invoking the first row runs fn_OnItemClik, which highlights it and sends its
                // reply, so the left side gets filled without a user click.
                if (i == 0)
                    temp.InvokeAction();
            }
            index ++;
        }
        // Pads the list up to max_empty_item_count with empty rows. For example, 2 entries add
        // rows 2 to 4 at y = -250, -375 and -500; 5 or more entries add none.
        for (int i = index; i < max_empty_item_count; i++)
        {
            NewJinjietem temp = CreatRightItem(ui.RightItemsTran,new Vector3(0,-125*i),ui.RightItemPrefab).GetComponent<NewJinjietem>();
            temp.itemUI.PreItem.setEmpty();
        }
    }

    /// <summary>
    /// Empty-list layout: clears the icon children except Bg, hides materials, the highlight and
    /// both parameter panels, keeps only the left and right children whose names contain Sprite1 or
    /// RewardPref, then lays out five empty rows.
    /// </summary>
    private void fn_RightEmpty()
    {
        fn_HideObj(ui.leftItem.transform,"Bg");
        fn_HideObj(ui.rightItem.transform, "Bg");
        fn_HideObj(ui.StuffItemTran, string.Empty);
        ui.SelectedEffect.gameObject.SetActive(false);
        ui.LeftParamTran.gameObject.SetActive(false);
        ui.RightParamTran.gameObject.SetActive(false);

        foreach (var item in ui.LeftAll)
        {
            if (!item.name.Contains("Sprite1") && !item.name.Contains("RewardPref"))
            {
                item.gameObject.SetActive(false);
                continue;
            }
            item.gameObject.SetActive(true);
        }

        foreach (var item in ui.RightIAll)
        {
            if (!item.name.Contains("Sprite1") && !item.name.Contains("RewardPref"))
            {
                item.gameObject.SetActive(false);
                continue;
            }
            item.gameObject.SetActive(true);
        }


        for (int i = 0; i < max_empty_item_count; i++)
        {
            NewJinjietem temp = CreatRightItem(ui.RightItemsTran,new Vector3(0,-125*i),ui.RightItemPrefab).GetComponent<NewJinjietem>();
            temp.itemUI.PreItem.setEmpty();
        }
        return;
    }

    /// <summary>
    /// 隐藏指定父物体下特定名字以外的物体
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="info"></param>
    private void fn_HideObj(Transform trans,string info)
    {
        // Destroying children while iterating the Transform works here because Destroy only takes
        // effect after the current frame.
        foreach (Transform item in trans)
        {
            if (item.name == info) { continue; }
            Destroy(item.gameObject);
        }
    }
    #endregion
    #region 点击时设置左侧内容
    /// <summary>
    /// 点击右侧物品时设置左侧相应内容
    /// </summary>
    private void fn_OnItemClik(GameObject go,NewJinjieItemParam param)
    {
        // The highlight moves to the clicked row's y at the fixed x of 148.
        ui.SelectedEffect.transform.localPosition = new Vector3(148, go.transform.localPosition.y,0);
        ui.SelectedEffect.gameObject.SetActive(true);
        //相等于lua调用右侧相应的按钮点击事件
		fn_TalkToLua(param.BackToLua);
    }
    #endregion

    #region 树设置界面操作事件
    /// <summary>
    /// 设置材料和物品图片
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    private void fn_SetLeftAndRightItem(string left ,string right)
    {
        // Both textures are cleared first, so a right icon hidden below does not keep the previous
        // item's texture.
        ui.leftItem.Img.mainTexture = null;
        ui.rightItem.Img.mainTexture = null;
        ui.leftItem.AutoSetData(int.Parse(left),string.Empty);
        if(string.IsNullOrEmpty(right))
        {
            // With no next tier, the right-hand icon is hidden.
            ui.rightItem.gameObject.SetActive(false);
            return;
        }

        ui.rightItem.gameObject.SetActive(true);
        ui.rightItem.AutoSetData(int.Parse(right),string.Empty);
    }

    /// <summary>
    /// 进阶
    /// </summary>
    public void fn_OnJinjie_Click()
    {
        // Stays empty after a list rebuild until fn_ParseLeftMsg stores a reply, so clicks before
        // then send nothing.
        if(string.IsNullOrEmpty(param.backToLua))
        {
            return;
        }
        
		fn_TalkToLua(param.backToLua);
        Debug.Log(param.backToLua);
    }

    /// <summary>
    /// 获得右侧装备信息
    /// </summary>
    private void fn_GetCurAndNextAtt()
    {
        if(!string.IsNullOrEmpty(param.curItemID))
        {
            // Results come back through SetDesp and SetNextDesp, which fill the labels and record
            // the definitions fn_CompareAtt needs.
            EquipUtil.GetDesp(int.Parse(param.curItemID),new EquipUtilHelper.GetDespCallBack(this.SetDesp),null);
        }
        if(!string.IsNullOrEmpty(param.nextItemID))
        {
            EquipUtil.GetDesp(int.Parse(param.nextItemID), new EquipUtilHelper.GetDespCallBack(SetNextDesp), null);
        }


    }

    /// <summary>The four ids 19000, 19007, 19008 and 19009 are the character's currencies.</summary>
    static bool IsMoneyID(int id)
    {
        return id == 19000 || id == 19007 || id == 19008 || id == 19009;
    }

    /// <summary>
    /// The four currency ids map to character currency fields. Any other id is returned unchanged.
    /// </summary>
    int Fn_PrecesMoneyID(int id)
    {
        int result = 0;
        switch (id)
        {
            case 19000:
                result = Global.mInterClient.mMainCharacter.mGameMoney;
                break;
            case 19007:
                result = Global.mInterClient.mMainCharacter.mGameMoneyBind;
                break;
            case 19008:
                result = Global.mInterClient.mMainCharacter.mVCoin;
                break;
            case 19009:
                result = Global.mInterClient.mMainCharacter.mVCoinBind;
                break;
            default:
                return id;
        }
        return result;
    }
    #endregion

    #region 显示数据
    /// <summary>
    /// 获得当前进阶材料相应数据
    /// </summary>
    private void SetDesp(InterMsg.InterItemDef itemDef, object param)
    {
        if (itemDef != null)
        {
            fn_SetAttByParam(itemDef, ui.curAtt);
            // The this. prefix is required because the callback parameter named param hides the
            // field.
            this.param.curItemDef = itemDef;
        }
    }

    /// <summary>
    /// 获得进阶后的数据
    /// </summary>
    private void SetNextDesp(InterMsg.InterItemDef itemDef, object param)
    {
        if (itemDef != null)
        {
            fn_SetAttByParam(itemDef, ui.nextAtt);
            this.param.nextItemDef = itemDef;
        }
    }

    /// <summary>
    /// 根据当前和进阶后的装备设置属性
    /// </summary>
    /// <param name="itemDef"></param>
    /// <param name="atts"></param>
    private void fn_SetAttByParam(InterMsg.InterItemDef itemDef, List<UILabel> atts)
    {
        // Label slots: 0 from mComatEffectiveness, 1 max HP, 2–3 AC range, 4–5 MAC range, 6–7 the
        // job's attack range, 8–10 dashes, 11 the attack caption. A job outside the three cases
        // leaves 6, 7 and 11 unchanged.
        atts[0].text = itemDef.mComatEffectiveness.ToString();
        atts[1].text = itemDef.mMaxHp.ToString();
        atts[2].text = itemDef.mAC.ToString();
        atts[3].text = itemDef.mACMax.ToString();
        atts[4].text = itemDef.mMAC.ToString();
        atts[5].text = itemDef.mMACMax.ToString();
		atts[8].text = "-";
		atts[9].text = "-";
		atts[10].text = "-";
        switch (Global.mInterClient.mMainCharacter.mJob)
        {
            case (int)MA.eOccupationType.Occ_Warrior:
                atts[6].text = itemDef.mDC.ToString();
                atts[7].text = itemDef.mDCMax.ToString();
                // The caption is written to the next column as well, so it shows even when no next
                // item exists.
                atts[11].text = ui.nextAtt[11].text = "物攻";
                break;
            case (int)MA.eOccupationType.Occ_Mage:
                atts[6].text = itemDef.mMC.ToString();
                atts[7].text = itemDef.mMCMax.ToString();
                atts[11].text = ui.nextAtt[11].text = "魔攻";
                break;
            case (int)MA.eOccupationType.Occ_Taoist:
                atts[6].text = itemDef.mSC.ToString();
                atts[7].text = itemDef.mSCMax.ToString();
                atts[11].text = ui.nextAtt[11].text = "道攻";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 进行数据比较
    /// </summary>
    private void fn_CompareAtt()
    {
        // With no next item, or a definition not yet delivered, the arrows keep whatever state
        // they had.
        if (param.curItemDef == null || param.nextItemDef == null) return;
        // Arrow 0 shows when max HP rises. Arrows 1 and 2 show when either bound of AC or MAC
        // rises: AC 10–20 to 10–25 shows arrow 1.
        if (param.curItemDef.mMaxHp < param.nextItemDef.mMaxHp)
        {
            ui.Arrows[0].gameObject.SetActive(true);
        }
        else
        {
            ui.Arrows[0].gameObject.SetActive(false);
        }

        if (param.curItemDef.mAC < param.nextItemDef.mAC || param.curItemDef.mACMax < param.nextItemDef.mACMax)
        {
            ui.Arrows[1].gameObject.SetActive(true);
        }
        else
        {
            ui.Arrows[1].gameObject.SetActive(false);
        }

        if (param.curItemDef.mMAC < param.nextItemDef.mMAC || param.curItemDef.mMACMax < param.nextItemDef.mMACMax)
        {
            ui.Arrows[2].gameObject.SetActive(true);
        }
        else
        {
            ui.Arrows[2].gameObject.SetActive(false);
        }
            // Arrow 3 tracks only the attack stat that matches the character's job; any other job
            // leaves it unchanged.
            switch (Global.mInterClient.mMainCharacter.mJob)
            {
                case (int)MA.eOccupationType.Occ_Warrior:
                    if (param.curItemDef.mDC < param.nextItemDef.mDC || param.curItemDef.mDCMax < param.nextItemDef.mDCMax)
                    {
                        ui.Arrows[3].gameObject.SetActive(true);
                    }
                    else
                    {
                        ui.Arrows[3].gameObject.SetActive(false);
                    }
                    break;
                case (int)MA.eOccupationType.Occ_Mage:
                    if (param.curItemDef.mMC < param.nextItemDef.mMC || param.curItemDef.mMCMax < param.nextItemDef.mMCMax)
                    {
                        ui.Arrows[3].gameObject.SetActive(true);
                    }
                    else
                    {
                        ui.Arrows[3].gameObject.SetActive(false);
                    }
                    break;
                case (int)MA.eOccupationType.Occ_Taoist:
                    if (param.curItemDef.mSC < param.nextItemDef.mSC || param.curItemDef.mSCMax < param.nextItemDef.mSCMax)
                    {
                        ui.Arrows[3].gameObject.SetActive(true);
                    }
                    else
                    {
                        ui.Arrows[3].gameObject.SetActive(false);
                    }
                    break;
            default:
                break;
            }
    }
    #endregion

    /// <summary>
    /// 进阶成功
    /// </summary>
    private void fn_SucessAnie()
    {
        // The effect and sound run only when ui.Texiao is assigned.
        if (ui.Texiao != null)
        {
            ui.Texiao.SetActive(true);
            if (ui.mAudioSource.isPlaying)
            {
                // Stopping first makes a repeated success restart the clip from the beginning.
                ui.mAudioSource.Stop();
            }
            ui.mAudioSource.Play();

            // Each success schedules its own hide three seconds later, so two quick successes hide
            // the effect three seconds after the first one.
            Invoke("HideAnime",3);
        }
    }

    private void HideAnime()
    {
        ui.Texiao.SetActive(false);
    }

    #region tools
    /// <summary>
    /// 自定义规则截取字符串
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="ch"></param>
    /// <returns></returns>
    private string[] CutMsgWithChar(string msg,char ch)
    {
        // Only the text before the first '?' is split.
        if (msg.Contains("?"))
        {
            msg = msg.Split('?')[0];
        }
        // Empty pieces are removed, so "#a##b#" gives ["a","b"]; a string made only of separators
        // yields null rather than an empty array.
        string[] allInfo = msg.Split(new char[] { ch }, StringSplitOptions.RemoveEmptyEntries);

        if(allInfo.Length >=1)
        {
            return allInfo;
        }
        else 
        {
            return null;
        }
    }

    /// <summary>
    /// 获得当前需要的进阶道具的数量
    /// </summary>
    /// <param name="typeID"></param>
    /// <returns></returns>
    private int GetItemNum(int typeID)
    {
        if (IsMoneyID(typeID))
        {
            return Fn_PrecesMoneyID(typeID);
        }

        int count = 0;
        // Reads the inventory under a lock on its own object and scans keys 0 to 48. For example,
        // two stacks of type 2001 with mZipNum 5 and 3 give 8.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            for (int j = 0; j < 49; j++)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(j))
                {
					InterMsg.InterItem  item = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[j];
                    if (item.mTypeID == typeID)
                    {
                        count += item.mZipNum;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>统一调用lua按钮点击事件的方法
    /// 
    /// </summary>
    /// <param name="id"></param>
	public void fn_TalkToLua(string id)
    {
			// Every outgoing action uses tag "jinjie" with the given id: the initial "100", row
			// replies and the stored backToLua.
			Global.mInterClient.IconTalk("jinjie", string.Empty, id);
    }

	public void HelpOrBack_Click()
	{
		string helpInfo = "1、只有鬼器和一转以上装备才能进阶。\n" +
			"2、进阶材料需要消耗相应数量的材料。\n" +
				"3、材料可从BOSS中掉落、活动或分解转生装备等地方获得。\n" +
				"4、装备进阶会保留强化等级和洗炼属性。\n";
        PubHelp.Instance.ShowHelp ("进阶规则", helpInfo, 98, "Default", 792, 412);
	}

    private GameObject CreatRightItem(Transform trans,Vector3 vec,GameObject prefab)
    {
        GameObject go = Instantiate(prefab) as GameObject;
        // Assigning transform.parent keeps the world transform, so scale and local position are
        // reset afterwards to lay the row out in the parent's space.
        go.transform.parent = trans;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = vec;
        return go;
    }
    #endregion

    public void fn_Close()
    {
        AFUIManager.GetInstance().Close("activityfbplane");
        GC.Collect();
    }
}

/// <summary>
/// Ids are kept as strings and parsed with int.Parse only when used; a null nextItemID marks "no
/// next item".
/// </summary>
public class NewJinjieParam
{
    public string curItemID;
    public string nextItemID;
    public string backToLua;
    public InterMsg.InterItemDef curItemDef;
    public InterMsg.InterItemDef nextItemDef;
} 
