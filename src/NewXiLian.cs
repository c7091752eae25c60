/*
 * Runs an equipment refining panel. It lists equipment with a positive refine cap on the right,
 * shows the chosen piece, its attribute rows and its required materials on the left, and sends
 * EquipPrayerUpgrade requests. Server replies arrive as NPC-talk messages for window 62 and as
 * item-change messages. A talkid 100 reply fills NeedItemParam and calls ClearAddItems, which
 * rebuilds the list and auto-selects the first row through Item_Click. Item_Click then calls
 * CreatMain, CreatParam and CreatCaiLiao, which reuse pooled slots in SelectedItems and mParams.
 * CouldClick blocks a second refine request until WashResule runs on the reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using ZalvaNo;

public class NewXiLian : MonoBehaviour {

	public UIGrid CaiLiaoGrid,ParamGrid;
	
	public UILabel NeedYuanBao;
	public UILabel ZDLLabel;			//装备战斗力
	public UILabel CanPrayLabel;		//装备强化的最大等级
	public Transform MainItemTran,CaiLiaoTran,RightItemsTran,ParamTran;
	public UIScrollBar mScrollBar;
	public GameObject RightItemPrefab,LeftItemPrefab,ParamPrefab,SelectedEffect;
	public GameObject ParamTitle;
	/// <summary>
	/// Pooled left-side slots: index 0 is the selected equipment, and indexes 1 onward are material
	/// slots in NeedItemParam order. Slots are only hidden, never removed, so later selections
	/// reuse them.
	/// </summary>
	public List<SevenDayItem> SelectedItems=new List<SevenDayItem>();
	/// <summary>
	/// Pooled attribute rows, created lazily up to MaxType and then reused by CreatParam.
	/// </summary>
	public List<XiLianParam> mParams=new List<XiLianParam>();
	private InterItem MainItem=null;

	/// <summary>
	/// Number of attribute rows CreatParam builds and fills for the main item.
	/// </summary>
	private int MaxType=4;
	/// <summary>
	/// Star level at or above which an unlocked attribute triggers the confirm box in XiLian_Click;
	/// GetTipParam can overwrite it.
	/// </summary>
	private int TipStarLevel=8;
	/// <summary>
	/// Set to false when a refine request is sent, and set back to true only in WashResule, so
	/// clicks in between are ignored.
	/// </summary>
	private bool CouldClick=true;

	private string TipDesp="装备有[ff0000]高星属性未锁定[-]，是否继续？";

	/// <summary>
	/// Material requirements as "typeIDxcount" strings, filled by NeedParam. Entries without an "x"
	/// are skipped by every reader.
	/// </summary>
	private List<string> NeedItemParam=new List<string>();
	/// <summary>
	/// Item positions (keys into mMainCharacter.mItems) shown in the right list, in display order
	/// after PaiXu.
	/// </summary>
	private List<int> AllmItems=new List<int>();
	private UIPanel RightItemPanel;
	public static NewXiLian Instance = null;

	/// <summary>
	/// True once Awake has assigned Instance.
	/// </summary>
	public static bool IsShow
	{
		get { return Instance != null; }
	}

    void Awake()
    {
        MsgDispatch.AddListener((int)MsgID.NPCTALK, OnNpcTalkWindow);//监听官方的npc对话事件
		MsgDispatch.AddListener((int)MsgID.ITEM_CHANGE, ItemChangeResp);
		// The three listeners are removed in OnDestroy with the same handlers, so a destroyed
		// panel gets no more callbacks.
		MsgDispatch.AddListener(13329, ShowBuyBox);// the shop page: the buy box of the refining stone
		//请求元宝数文字
		Global.mInterClient.IconTalk("PrayEquipt", string.Empty, "100");
		Instance = this;
    }
	
	void Start () {
		mScrollBar.barSize=0.081633f;	
		mScrollBar.Karl_IsChange=true;
		RightItemPanel = RightItemsTran.GetComponent<UIPanel>();
	}


    void OnDestroy()
    {
        MsgDispatch.RemoveListener((int)MsgID.NPCTALK, OnNpcTalkWindow);
		MsgDispatch.RemoveListener((int)MsgID.ITEM_CHANGE, ItemChangeResp);
		MsgDispatch.RemoveListener(13329, ShowBuyBox);
		
    }

    /// <summary>
    /// Unpacks an NPC-talk event and dispatches only window 62 by talkid. The dictionary must hold
    /// "windowid", "talkid" and "msg" of the cast types, or the casts throw.
    /// </summary>
    private void OnNpcTalkWindow(object param)
    {
        Dictionary<object, object> dicParam = param as Dictionary<object, object>;

        int windowid = (int)dicParam["windowid"];
        int talkid = (int)dicParam["talkid"];
        string msg = (string)dicParam["msg"];
		if (windowid == 62) //第62号窗口
		{
            switch (talkid)
            {
                case 0:
                    ShowYuanBao(msg);
                    break;
                case 1:
                    WashResule();
                    break;
                case 2:
                    GetTipParam(msg);
                    break;
				case 3:
					StartCoroutine(SetAutoBuyStoneLabel(msg));
					break;
				case 100:
					NeedParam(msg);
					break;
            }
		}
	}
	
	private void NeedParam(string msg)
	{
		// Only the text before the first '?' is used. For example, "7x3,9x50?z" keeps "7x3" and
		// "9x50", and empty pieces from doubled commas are dropped.
		string msgBody=msg.Split('?')[0];
		string[] mAllParam=msgBody.Split(',');
		NeedItemParam.Clear();
		for(int i=0;i<mAllParam.Length;i++)
		{
			if(!string.IsNullOrEmpty(mAllParam[i]))
			{
				NeedItemParam.Add(mAllParam[i]);
			}
		}
		// Each new material list rebuilds the whole equipment list and reselects the first row.
		ClearAddItems();
	}
	
	private void GetTipParam(string msg)
	{
		// Expects "level_text". For example, "8_abc" sets TipStarLevel to 8 and TipDesp to "abc".
		// A body without '_' leaves both unchanged, and a non-numeric level sets TipStarLevel to 0
		// because TryParse writes 0 on failure.
		string msgBody=msg.Split('?')[0];
		if(msgBody.Contains("_"))
		{
			string[] tipParam=msgBody.Split('_');
			if(tipParam.Length>0)
			{
				int.TryParse(tipParam[0],out TipStarLevel);
				if(tipParam.Length>1)
				{
					TipDesp=tipParam[1];
				}
			}
		}
	}
	
	
	/// <summary>
	/// 显示洗炼所需元宝数量
	/// </summary>
	/// <param name="msg"></param>
	private void ShowYuanBao(string msg)
	{
		string msgBody=msg.Split('?')[0];
		int NeedNum=0;
		// Only a positive parsed amount shows the cost label. Zero, negative or unparsable bodies
		// hide its parent.
		if(int.TryParse(msgBody,out NeedNum)&&NeedNum>0)
		{
			NeedYuanBao.transform.parent.gameObject.SetActive(true);
			NeedYuanBao.text=msgBody;
		}
		else
		{
			NeedYuanBao.transform.parent.gameObject.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// 装备洗炼的结果
	/// </summary>
	private void WashResule()
	{
		// Called for a refine reply and for every item-change event. It reopens the refine button,
		// then refreshes the attribute rows and material counts.
		CouldClick=true;
		//更新装备属性
		CreatParam(false);
		// Starts at 1 because slot 0 of SelectedItems holds the main item. For example, "7x3,9x50"
		// refreshes slots 1 and 2.
		int mIndex=1;
		foreach(string id_num in NeedItemParam)
		{
			if(id_num.Contains("x"))
			{
				int TypeID=0;
				int.TryParse(id_num.Split('x')[0],out TypeID);
				int Num=0;
				int.TryParse(id_num.Split('x')[1],out Num);
				CreatCaiLiao(mIndex,TypeID,Num);
				mIndex++;
			}
		}

	}
	
	
	/// <summary>
	/// BTN点击
	/// </summary>
	public void mItem_Click()
	{
		if(MainItem==null)
		{
			return;
		}
		// Shows the tooltip for the selected equipment; nothing happens when none is selected.
		ItemTipPanel.Instance.Init(MainItem,0,string.Empty, false, true, -1);
	}
	
	
	/// <summary>
	/// 洗炼点击
	/// </summary>
	public void XiLian_Click()
	{
		if(!CouldClick)
		{
			return;
		}
		// Checks run in order: pending request, no selection, every row locked, high-star unlocked
		// row, then material stock. With an empty mParams the all-locked check stays true and
		// refining is refused.
		if(MainItem==null)
		{
			Global.Alert("请先选择要洗炼的装备");
			return;
		}
		
		bool alllocked=true;
		foreach(XiLianParam mParam in mParams)
		{
			if(!mParam.isLocked)
			{
				alllocked=false;
				break;
			}
		}
		
		
		if(alllocked==true)
		{
			Global.Alert("所有属性均被锁定，无法洗炼");
			return;
		}
		
		bool IsShowBox=false;
		foreach(XiLianParam mParam in mParams)
		{
			// Any unlocked row whose mLevel reaches TipStarLevel sends the request through the
			// confirm box, with OneKeyLock as its callback.
			if(mParam.mLevel>=TipStarLevel&&!mParam.isLocked)
			{
				IsShowBox=true;
				break;
			}
		}
		
		if(IsShowBox)
		{
			ConfirmWindowParam mParam=new ConfirmWindowParam();
			mParam.windowTitle="小提示";
			mParam.text=TipDesp;
			mParam.enterTitle="继续";
			mParam.closeTitle="取消";			
			mParam.clickbutton=OneKeyLock;
			MsgDispatch.SendMsg(LocalMsgType.PUBCONFIRMWINDOWS,mParam,false);
		}
		else
		{
			// Sends the refine request only when the bag holds enough of the required type.
			// Otherwise it requests the shop list instead.
			if (IsMatEnough(10205))
			{
				Global.mInterClient.EquipPrayerUpgrade(MainItem.mPosition,0);
				CouldClick=false;
			}
			else
			{
				Global.mInterClient.VcoinShopList(1, 0);
            }
		}
	}
	
	
	/// <summary>
	/// Confirm-box callback. It acts only on a positive answer while an item is still selected,
	/// then repeats the material check from XiLian_Click.
	/// </summary>
	private void OneKeyLock(bool result)
	{
		if(result && MainItem != null)
		{
			if (IsMatEnough(10205))
			{
				// As on the direct path, CouldClick stays false until the result arrives.
				Global.mInterClient.EquipPrayerUpgrade(MainItem.mPosition,0);
				CouldClick=false;
			}
			else
			{
				Global.mInterClient.VcoinShopList(1, 0);
			}
		}
	}
	
	
	/// <summary>
	/// 帮助或者返回
	/// </summary>
	public void HelpOrBack_Click()
	{

        string text = "1.【高级装备】可通过【洗炼】得到额外属性。\n"+"2.每件装备最多可以保留4条属性，每次洗炼可以获得最多4条属性。\n3.属性有星级，星级越高，增加的属性越多，洗出的概率越低，装备的品质决定能洗出的星级上限。\n4.洗炼需要消耗一定的材料和金币，点击【洗炼】按钮开始洗炼。\n5.可以锁定需要的属性，已锁定的属性洗炼时不会变化，上锁会消耗元宝，上锁的数量越多，消耗的元宝越多。\n";
        PubHelp.Instance.ShowHelp("洗炼规则", text, 98, "Default",792, 412);
        return;
	}












/***
 * 创建列表
 * ***/
	
	
	/// <summary>
	/// 点击选择某个装备，进入洗炼界面
	/// </summary>
	private void Item_Click(GameObject obj)
	{
		// Handles a click on a right-list row. It moves the highlight to the row's height, then
		// rebuilds the left side unless the same type and position is already selected.
		SevenDayItem mItem=obj.GetComponent<SevenDayItem>();
		if(mItem!=null)
		{
			SelectedEffect.transform.parent=obj.transform.parent;
			SelectedEffect.transform.localPosition=new Vector3(SelectedEffect.transform.localPosition.x,obj.transform.localPosition.y,SelectedEffect.transform.localPosition.z);
			SelectedEffect.SetActive(true);
			
			if(MainItem!=null)
			{
				if(MainItem.mTypeID==mItem.TypeID&&MainItem.mPosition==mItem.Pos)
				{
					return;
				}
			}
			
			// Hides every pooled slot and row first, so slots beyond the new material count stay
			// hidden.
			HideLeftItem();
			
			CreatMain(mItem);
			//所需基础材料
			int mIndex=1;
			foreach(string id_num in NeedItemParam)
			{
				if(id_num.Contains("x"))
				{
					int TypeID=0;
					int.TryParse(id_num.Split('x')[0],out TypeID);
					int Num=0;
					int.TryParse(id_num.Split('x')[1],out Num);
					
					CreatCaiLiao(mIndex,TypeID,Num);
					mIndex++;
				}
			}
			
			//属性显示处理
			if(mIndex>1)
			{
				ParamTitle.SetActive(true);
				Invoke("GridCaiLiao",0.1f);
			}
		}
	}
	
	
	
	/// <summary>
	/// tips
	/// </summary>
	private void Selected_Click(GameObject obj)
	{
		// Material slots open a tooltip by type ID only, with no item instance.
		SevenDayItem mItem=obj.GetComponent<SevenDayItem>();
		if(mItem!=null)
		{
			ItemTipPanel.Instance.Init(null,mItem.TypeID,string.Empty);
		}
	}
	
	/// <summary>
	/// 左侧装备创建
	/// </summary>
	/// <param name="item"></param>
	private void CreatMain(SevenDayItem item)
	{
		// Creates slot 0 the first time, under MainItemTran, and reuses it afterwards.
		if(SelectedItems.Count<1)
		{
			GameObject mObj=Instantiate(LeftItemPrefab) as GameObject;
			mObj.transform.parent=MainItemTran;
			mObj.transform.localScale=Vector3.one;
			mObj.transform.localPosition=Vector3.zero;
			
			SevenDayItem mItem=mObj.GetComponent<SevenDayItem>();
			SelectedItems.Add(mItem);
			SelectedItems[0]=mItem;
		}
		SelectedItems[0].gameObject.SetActive(true);
		SelectedItems[0].TypeID=item.TypeID;
		SelectedItems[0].Pos=item.Pos;
		SelectedItems[0].init(this.gameObject,item.Pos);
		
		// Background, tips, count and name are hidden on the main slot. Because Name is inactive,
		// RefreshItem does not write a name here.
		if(SelectedItems[0].ItemBG!=null)
		{
			SelectedItems[0].ItemBG.gameObject.SetActive(false);
		}
		if(SelectedItems[0].Tips!=null)
		{
			SelectedItems[0].Tips.gameObject.SetActive(false);
		}
		if(SelectedItems[0].Num!=null)
		{
			SelectedItems[0].Num.gameObject.SetActive(false);
		}
		if(SelectedItems[0].Name!=null)
		{
			SelectedItems[0].Name.gameObject.SetActive(false);
		}
		
		// MainItem is set only if the row's position is in AllmItems. In that case it asks the
		// server with op 5, hides the cost label until ShowYuanBao shows it again, and builds the
		// attribute rows.
		foreach(int temp in AllmItems)
		{
			if(temp==item.Pos)
			{
				MainItem=Global.mInterClient.mMainCharacter.mItems[temp] as InterItem;
				Global.mInterClient.EquipPrayerUpgrade(MainItem.mPosition,5);
				NeedYuanBao.transform.parent.gameObject.SetActive(false);
				CreatParam();
				break;
			}
		}
		
		if(SelectedItems[0].UpGradeCount!=null)
		{
			if(MainItem!=null&&MainItem.mUpgradeCount>0)
			{
				SelectedItems[0].UpGradeCount.fontSize=26;
				SelectedItems[0].UpGradeCount.text="+"+MainItem.mUpgradeCount.ToString();
			}
			else
			{
				SelectedItems[0].UpGradeCount.text=string.Empty;
			}
		}
		
		StartCoroutine(RefreshItem(SelectedItems[0]));
	}
	
	
	private void CreatParam(bool resetlock=true)
	{
		if(MainItem!=null)
		{
    		// Locks the shared item-definition dictionary while reading the refine cap. With no
    		// cached definition the label keeps its previous text.
    		lock(Global.mInterClient.mItemDesp2)
			{				
				if(Global.mInterClient.mItemDesp2.ContainsKey(MainItem.mTypeID))
				{
					CanPrayLabel.text="(各属性最高可洗炼至"+Global.mInterClient.mItemDesp2[MainItem.mTypeID].mCanPray+"星)";
				}
			}
			
			
			ZDLLabel.text=MainItem.mComat_effectiveness.ToString();
			// Creates rows only while mParams is shorter than i+1. For example, on the first call
			// four rows are created, and later calls reuse them.
			for(int i=0;i<MaxType;i++)
			{
				if(mParams.Count<i+1)
				{
					GameObject mObj=Instantiate(ParamPrefab) as GameObject;
					mObj.transform.parent=ParamTran;
					mObj.transform.localScale=Vector3.one;
					mObj.transform.localPosition=Vector3.zero;

					XiLianParam mParam=mObj.GetComponent<XiLianParam>();
					mParams.Add(mParam);
					mParams[i]=mParam;

					
				}
				mParams[i].gameObject.SetActive(true);
				mParams[i].SetParam(i,MainItem,resetlock);
			}
			
			Invoke("GridParam",0.1f);
		}
	}
	
	
	
	
	/// <summary>
	/// Fills material slot mIndex with owned/needed counts. Pos int.MaxValue marks it as not being
	/// a bag or equipped position.
	/// </summary>
	private void CreatCaiLiao(int mIndex,int TypeID,int NeedNum)
	{
		////创建格子实例
		if(SelectedItems.Count<mIndex+1)
		{
			GameObject mObj=Instantiate(LeftItemPrefab) as GameObject;
			mObj.transform.parent=CaiLiaoTran;
			mObj.transform.localScale=Vector3.one;
			mObj.transform.localPosition=Vector3.zero;
			
			SevenDayItem mItem=mObj.GetComponent<SevenDayItem>();
			SelectedItems.Add(mItem);
			SelectedItems[mIndex]=mItem;
		}
		
		
		SelectedItems[mIndex].gameObject.SetActive(true);
		SelectedItems[mIndex].TypeID=TypeID;
		SelectedItems[mIndex].Pos=int.MaxValue;
		SelectedItems[mIndex].init(this.gameObject,int.MaxValue);


        if (SelectedItems[mIndex].ItemBG != null)
		{
			SelectedItems[mIndex].ItemBG.gameObject.SetActive(true);
		}
		if(SelectedItems[mIndex].Tips!=null)
		{
			SelectedItems[mIndex].Tips.gameObject.SetActive(false);
		}
		if(SelectedItems[mIndex].UpGradeCount!=null)
		{
			SelectedItems[mIndex].UpGradeCount.gameObject.SetActive(false);
		}
		if(SelectedItems[mIndex].Name!=null)
		{
			SelectedItems[mIndex].Name.gameObject.SetActive(false);
		}
		
		if(SelectedItems[mIndex].Num!=null)
		{
			int num=0;	
			// Currencies are read from character totals (both coin kinds for the first pair). Any
			// other type, including TIANCI_COIN, is counted in the bag by GetItemNum.
			if (TypeID == ItemTypeID.VCOIN || TypeID == ItemTypeID.GAMEVCION)
			{ 
				//元宝 绑元
				num = Global.mInterClient.mMainCharacter.mVCoin + Global.mInterClient.mMainCharacter.mVCoinBind;
			}
			else if (TypeID == ItemTypeID.GAME_MONEY)
			{ 
				//金币
				num = Global.mInterClient.mMainCharacter.mGameMoney;
			}
			else if (TypeID == ItemTypeID.BIND_GAME_MONEY)
			{ 
				//绑金
				num = Global.mInterClient.mMainCharacter.mGameMoneyBind;
			}
			else
			{
				num=GetItemNum(TypeID);
			}
			

			string num_color="[ffffff]";
			// The owned count turns red when below need. For example, 25000 gold against 12000
			// needed shows "[ffffff]2w5k[-]/1w2k".
			if(num<NeedNum)
			{
				num_color="[f6352f]";
			}			
			if (TypeID == ItemTypeID.GAME_MONEY || TypeID == ItemTypeID.VCOIN || TypeID == ItemTypeID.GAMEVCION || TypeID == ItemTypeID.BIND_GAME_MONEY || TypeID == ItemTypeID.TIANCI_COIN)
			{
				SelectedItems[mIndex].Num.text = num_color + GetShortNum(num) + "[-]/" + GetShortNum(NeedNum);
				SelectedItems[mIndex].Num.transform.localPosition = new Vector3(-6f, -50f, 0f);
			}
			else
			{
				// Plain items show the exact owned count but an abbreviated need, with a different
				// x offset.
				SelectedItems[mIndex].Num.text = num_color + num.ToString() + "[-]/" + GetShortNum(NeedNum);
				SelectedItems[mIndex].Num.transform.localPosition = new Vector3(10f, -50f, 0f);
			}
		}
		
		StartCoroutine(RefreshItem(SelectedItems[mIndex]));	
	}

	
	
	
	
	/// <summary>
	/// 材料排序
	/// </summary>
	private void GridCaiLiao()
	{
		CaiLiaoGrid.Reposition();
	}
	
	/// <summary>
	/// 参数排序
	/// </summary>
	private void GridParam()
	{
		ParamGrid.Reposition();
	}
	
	
	/// <summary>
	/// 清理装备列表
	/// </summary>
	private void ClearAddItems()
	{
		// Destroys every right-list child except the one named "Selected", then clears the
		// selection state before rebuilding.
		foreach (Transform node in RightItemsTran)
		{
			if(node.name!="Selected")
			{
				Destroy(node.gameObject);
			}
		}
		ZDLLabel.text=string.Empty;
		CanPrayLabel.text=string.Empty;
		SelectedEffect.SetActive(false);
		MainItem=null;
		AllmItems.Clear();
		
		// Locks items, then definitions, in the same nesting as elsewhere in this class. It keeps
		// items at the listed positions whose cached definition has mCanPray above 0, so items
		// without a cached definition are left out.
		lock(Global.mInterClient.mMainCharacter.mItems)
		{
    		lock(Global.mInterClient.mItemDesp2)
			{
				foreach(object obj in Global.mInterClient.mMainCharacter.mItems.Values)
				{
					InterItem mItem=(InterItem)obj;
					switch(mItem.mPosition)
					{
						case -22:
						case -20:
						case -18:
						case -14:
						case -13:
						case -12:
						case -11:
						case -10:
						case -8:
						case -6:
						case -4:
							if(Global.mInterClient.mItemDesp2.ContainsKey(mItem.mTypeID))
							{
								InterItemDef mItemDesc=Global.mInterClient.mItemDesp2[mItem.mTypeID];
								if(mItemDesc.mCanPray>0)
								{
									AllmItems.Add(mItem.mPosition);
								}
							}
							break;
					}
				}
			}
		}
		
		// Rows are spaced 125 units apart in the order PaiXu produced.
		PaiXu();
		int mIndex=0;
		foreach(int temp in AllmItems)
		{
			GameObject mObj=Instantiate(RightItemPrefab) as GameObject;
			mObj.transform.parent=RightItemsTran;
			mObj.transform.localScale=Vector3.one;
			mObj.transform.localPosition=new Vector3(0,-125f*mIndex,0);
			mIndex++;
			SevenDayItem mItem=mObj.GetComponent<SevenDayItem>();
			if(mItem!=null)
			{
				InterItem SelectedItem=Global.mInterClient.mMainCharacter.mItems[temp] as InterItem;

				mItem.TypeID=SelectedItem.mTypeID;
				mItem.Pos=SelectedItem.mPosition;
				mItem.init(this.gameObject,temp);
				if(SelectedItem.mUpgradeCount>0)
				{
					if(mItem.UpGradeCount!=null)
					{
						mItem.UpGradeCount.fontSize=26;
						mItem.UpGradeCount.text="+"+SelectedItem.mUpgradeCount.ToString();
					}
				}
				
				//处理身上身下
				if(mItem.Tips!=null)
				{
					if(SelectedItem.mPosition>=0&&SelectedItem.mPosition<49)
					{
						mItem.Tips.spriteName="beibao";
					}
					else
					{
						mItem.Tips.spriteName="shenshang";
						mItem.Tips.gameObject.SetActive(false);
					}
					mItem.Tips.MakePixelPerfect();
				}
				
				if(mItem.Name!=null)
				{
					mItem.Name.gameObject.SetActive(true);
				}
				
				StartCoroutine(RefreshItem(mItem));
				// The first real row is auto-selected, which also builds the left side for it.
				if(mIndex==1)
				{
					Item_Click(mObj);
					_EmptyMaterialItemRoot.SetActive(false);
				}
			}
		}
		
		// mIndex now equals the number of real rows.
		NoneEquipInstantiate(mIndex);
		
		ReSetRightDragPanel();
		
	}
	
	private void NoneEquipInstantiate( int index)
	{
		// Pads the list to five rows. For example, with 2 real rows it adds 3 blanks at y = -250,
		// -375 and -500. The blanks get no click target and have their loading, click label and
		// tips hidden.
		if (index < 5)
		{
			int blankCount = 5 - index;
			float startY = -125f * index;
			for (int i = 0; i < blankCount; i++)
			{
				GameObject mObj = Instantiate(RightItemPrefab) as GameObject;
				mObj.transform.parent = RightItemsTran;
				mObj.transform.localScale = Vector3.one;
				mObj.transform.localPosition = new Vector3(0f, startY - 125f * i, 0f);
				SevenDayItem mItem = mObj.GetComponent<SevenDayItem>();
				if (mItem != null)
				{
					mItem.init(null, int.MaxValue);
					mItem.StartLoading = false;
					mItem.Loading.SetActive(false);
					if (mItem.DianJiLabel != null)
					{
						mItem.DianJiLabel.SetActive(false);
                    }
                    if (mItem.Tips != null)
                    {
						mItem.Tips.gameObject.SetActive(false);
                    }
				}
			}
		}
	}

    /// <summary>
    /// 身上身下排序
    /// </summary>
    private void PaiXu()
    {
        // Splits positions into 0..48 and all others. The others are listed first, then the 0..48
        // group, each sorted descending.
        List<int> mShenshang = new List<int>();
        List<int> mShenxia = new List<int>();
        foreach (int pos in AllmItems)
        {
            if (pos >= 0 && pos < 49)
            {
                mShenxia.Add(pos);
            }
            else
            {
                mShenshang.Add(pos);
            }
        }
        //身下的装备进行排序
        for (int i = 0; i < mShenxia.Count; i++)
        {
            // Ordered by upgrade count, then quality, then combat power: a later key counts only
            // when the earlier ones are equal.
            for (int j = i; j < mShenxia.Count; j++)
            {
                InterItem item1 = (InterItem)(Global.mInterClient.mMainCharacter.mItems[mShenxia[i]]);
                InterItem item2 = (InterItem)(Global.mInterClient.mMainCharacter.mItems[mShenxia[j]]);
                if (item1.mUpgradeCount < item2.mUpgradeCount)
                {
                    
                    int temp = mShenxia[i];
                    mShenxia[i] = mShenxia[j];
                    mShenxia[j] = temp;
                }
                else if (item1.mUpgradeCount == item2.mUpgradeCount && item1.mQuality < item2.mQuality)
                {
                    
                    int temp = mShenxia[i];
                    mShenxia[i] = mShenxia[j];
                    mShenxia[j] = temp;
                }
                else if (item1.mUpgradeCount == item2.mUpgradeCount && item1.mQuality == item2.mQuality && item1.mComat_effectiveness < item2.mComat_effectiveness)
                {
                    
                    int temp = mShenxia[i];
                    mShenxia[i] = mShenxia[j];
                    mShenxia[j] = temp;
                }
              
            }
        }
        //身上的装备进行排序
        for (int i = 0; i < mShenshang.Count; i++)
        {
            // Same descending order as above, applied to the other group.
            for (int j = i; j < mShenshang.Count; j++)
            {
                InterItem item1 = (InterItem)(Global.mInterClient.mMainCharacter.mItems[mShenshang[i]]);
                InterItem item2 = (InterItem)(Global.mInterClient.mMainCharacter.mItems[mShenshang[j]]);
                if (item1.mUpgradeCount < item2.mUpgradeCount)
                {
                    
                    int temp = mShenshang[i];
                    mShenshang[i] = mShenshang[j];
                    mShenshang[j] = temp;
                }
                else if (item1.mUpgradeCount == item2.mUpgradeCount && item1.mQuality < item2.mQuality)
                {
                    
                    int temp = mShenshang[i];
                    mShenshang[i] = mShenshang[j];
                    mShenshang[j] = temp;
                }
                else if (item1.mUpgradeCount == item2.mUpgradeCount && item1.mQuality == item2.mQuality && item1.mComat_effectiveness < item2.mComat_effectiveness)
                {
                    
                    int temp = mShenshang[i];
                    mShenshang[i] = mShenshang[j];
                    mShenshang[j] = temp;
                }
              
            }
        }
        //重新加载列表
        AllmItems.Clear();
        foreach (int item in mShenshang)
        {
            AllmItems.Add(item);
        }
        foreach (int item in mShenxia)
        {
            AllmItems.Add(item);
        }
        mShenshang.Clear();
        mShenxia.Clear();
    }

    /// <summary>
    /// 背包中某类物品的数量
    /// </summary>
    private int GetItemNum(int TypeID)
    {
        // Sums stack sizes (mZipNum) of matching items across positions 0..48 only, so items at
        // other positions are not counted. An absent type gives 0.
        int count = 0;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            for (int pos = 0; pos < 49; pos++)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos))
                {
                    InterItem bagItem = (InterItem)(Global.mInterClient.mMainCharacter.mItems[pos]);
                    if (bagItem.mTypeID == TypeID)
                    {
                        count += bagItem.mZipNum;
                    }
                }
            }
        }
        return count;
    }
    
    /// <summary>
    /// 数量缩写
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    private string GetShortNum(int num)
    {
        // Abbreviates with truncation. For example, 123456789 gives y=1, w=2345, k=6, producing
        // "1e2345w6k"; 12345 gives "1w2k"; 1500 gives "1k"; and values up to 999 (including
        // negatives) are printed as-is.
        int y = 0, w = 0, k = 0;
        if (num > 99999999)
        {
            y = num / 100000000;
            num = num - y * 100000000;
            w = num / 10000;
            num = num - w * 10000;
            k = num / 1000;
            return y + "e" + w + "w" + k+"k"; 
        }

        if (num > 9999)
        {
            w = num / 10000;
            num = num - w * 10000;
            k = num / 1000;
            return w + "w" + k + "k";
        }
        if (num > 999)
        {
            k = num / 1000;
            return k + "k";
        }
        return num.ToString();
    }
	
	
	//滚动条归0
	private void ReSetRightDragPanel()
	{
        // Scrolls the right list back to the top after a rebuild.
        mScrollBar.value=0;
	}
	
	/// <summary>
	/// 隐藏选中的左侧装备
	/// </summary>
	private void HideLeftItem()
	{
		// Hides rather than destroys, so CreatMain, CreatCaiLiao and CreatParam can reuse the
		// objects.
		foreach(SevenDayItem mItem in SelectedItems)
		{
			if(mItem!=null)
			{
				mItem.gameObject.SetActive(false);
			}
		}
		
		foreach(XiLianParam mParam in mParams)
		{
			if(mParam!=null)
			{
				mParam.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Coroutine that draws one slot. If the definition is not cached, it requests it and starts a
	/// fresh copy after 0.5s, repeating until the definition arrives.
	/// </summary>
	private IEnumerator RefreshItem( SevenDayItem mItem, float waitCount = 0)
	{
		yield return new WaitForSeconds(waitCount);
		
		if(mItem!=null)
		{
    		lock(Global.mInterClient.mItemDesp2)
			{
				if(!Global.mInterClient.mItemDesp2.ContainsKey(mItem.TypeID))
				{
					Global.mInterClient.GetItemDesp(mItem.TypeID);
					StartCoroutine(RefreshItem(mItem,0.5f));
				}
				else
				{
					string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[mItem.TypeID].mIconID);
					mItem.ItemEffect.atlas = Global.uiMsgReceive.Res_ItemEffect;
					mItem.ItemEffect.spriteName = "";
					mItem.OpenEffect = true;
					
					mItem.StartLoading=true;
					// Random.Range with ints excludes the upper bound, so the value is 0 to 3.
					mItem.mEffectID=UnityEngine.Random.Range(0,4);

					int Quality=Global.mInterClient.mItemDesp2[mItem.TypeID].mQuality;
					// Only slots with an active Name label get a name and quality color. Qualities
					// outside 1..5 show white.
					if (mItem.Name!=null && mItem.Name.gameObject.activeSelf)
					{
						mItem.Name.text = Global.mInterClient.mItemDesp2[mItem.TypeID].mName;
						switch (Quality)
						{
						    case 1:
						        mItem.Name.color = new Color(0f/255f, 177 / 255f, 255f / 255f);
						        break;
						    case 2:
						        mItem.Name.color = new Color(241f/255f, 0f/255f, 255f/255f);
						        break;
						    case 3:
						        mItem.Name.color = new Color(255f/255f, 250f/255f, 0f/255f);
						        break;
						    case 4:
						        mItem.Name.color = new Color(255f / 255f, 132f/255f, 0f/255f);
						        break;
						    case 5:
						        mItem.Name.color = new Color(255f / 255f, 0f / 255f, 0f / 255f);
						        break;
						    default:
						        mItem.Name.color = Color.white;
						        break;
						}
					}
					
					mItem.EffectColor=EquipUtil.GetEffectColor(Quality);
					// An empty effect color for the quality turns the effect off.
					if(mItem.EffectColor.Equals(string.Empty))
					{
						mItem.OpenEffect=false;
					}

					string path = "data/i/" + IconID + ".png";
					// The slot is passed as the load parameter so LoadDone knows which icon to
					// set.
					Global.netload.LoadData(path, LoadDone, mItem);
				}
			}
		}
    }
    
	
	/// <summary>
	/// Load callback: converts the bytes to a texture for the slot that was passed in. A null
	/// buffer or a failed conversion leaves the icon unchanged.
	/// </summary>
	void LoadDone(object retValue,object param)
	{
		byte[] buff=(byte[])retValue;
		if (buff!=null)
		{
			Texture2D tex=Global.byte2texture(buff);
			if(tex!=null)
			{
				SevenDayItem mitem=param as SevenDayItem;
				mitem.ItemTex.mainTexture=tex;
				tex=null;
			}
			buff=null;
		}
	}
	
	private void ItemChangeResp(object param)
	{
		WashResule();
	}
	public void PlaySound()
	{
		Global.OpenCloseSound();
	}








	#region 自动购买扣除宝石
	public UILabel _AutoBuyStoneLabel1,_AutoBuyStoneLabel2;
	public GameObject _AutoBuyStoneHook;
	public GameObject _EmptyMaterialItemRoot;
	private bool m_isAutoBuyStone;
	private bool _isAutoBuyStone
	{
		get { return m_isAutoBuyStone; }
		// Each assignment updates the hook's visibility. While an item is selected it also sends
		// op 6 when on and -6 when off.
		set
		{
			m_isAutoBuyStone = value;
			_AutoBuyStoneHook.SetActive(m_isAutoBuyStone);
			if (MainItem != null)
			{
				int op = m_isAutoBuyStone ? 6 : -6;
				Global.mInterClient.EquipPrayerUpgrade(MainItem.mPosition, op);
			}
		}
	}
	//按钮
	public void OnAutoBuyStoneClick()
	{
		_isAutoBuyStone = !_isAutoBuyStone;
	}
	//label
	private IEnumerator SetAutoBuyStoneLabel(string msg, float t = 0)
	{
		// Expects "typeIDxcost". For example, "7x200?q" labels the type's name colored by quality
		// and "200" as the cost. A non-numeric type ID makes int.Parse throw and ends the
		// coroutine.
		yield return new WaitForSeconds(t);
		msg = msg.Split('?')[0];
		int itemTypeId = int.Parse(msg.Split('x')[0]);
		string cost = msg.Split('x')[1];

		string color = "[ffffff]";
		string name_temp = string.Empty;
		int quality=0;

		// Missing definitions are requested and retried after 0.5s, passing the already trimmed
		// message.
		if (!Global.mInterClient.mItemDesp2.ContainsKey(itemTypeId))
		{
			Global.mInterClient.GetItemDesp(itemTypeId);
			StartCoroutine(SetAutoBuyStoneLabel(msg,0.5f));
		}
		else
		{
			lock (Global.mInterClient.mItemDesp2)
            {
				quality = Global.mInterClient.mItemDesp2[itemTypeId].mQuality;
				name_temp = Global.mInterClient.mItemDesp2[itemTypeId].mName;
			}
			

			switch (quality)
			{
				case 1:
					color = "[00b1ff]";
					break;
				case 2:
					color = "[f100ff]";
					break;
				case 3:
					color = "[fffa00]";
					break;
				case 4:
					color = "[ff8400]";
					break;
				case 5:
					color = "[ff0000]";
					break;
				default:
					color = "[ffffff]";
					break;
			}

			string label1 = color + name_temp + "[-]不足，消耗";
			string label2 = cost + "购买";
			_AutoBuyStoneLabel1.text = label1;
			_AutoBuyStoneLabel2.text = label2;
		}
	}
	#endregion

	#region 一键购买打洞石，显示购买框
	/// <summary>
	/// 检查是否一定充足
	/// </summary>
	/// <returns></returns>
	bool IsMatEnough(int typeID)
	{
		// Looks up the required count for typeID in NeedItemParam and compares it with the bag
		// count. For example, "10205x3" with 2 in the bag returns false. It also returns false
		// when the type is not listed.
		foreach (string id_num in NeedItemParam)
		{
			if (!id_num.Contains("x"))
			{
				continue;
			}
			int TypeID = 0;
			int.TryParse(id_num.Split('x')[0], out TypeID);
			int Num = 0;
			int.TryParse(id_num.Split('x')[1], out Num);
			if (TypeID == typeID)
			{
				return GetItemNum(typeID) >= Num;
			}
		}
		return false;
	}


	/// <summary>
	///购买框
	/// </summary>
	public GameObject m_buy_panel;
	/// <summary>
	/// Handles message 13329 by searching the goods page for type 10205. Each match fills and shows
	/// the buy box, so the last match wins, and with no match the panel is left as it was.
	/// </summary>
	public void ShowBuyBox(object param)
	{
		Dictionary<object, object> dicParam = param as Dictionary<object, object>;
		List<InterGoods> goods = (List<InterGoods>)dicParam["data"];
		uint srcid = (uint)dicParam["srcid"];
		int page = (int)dicParam["page"];

		int price = 0, type = 0, goodId = 0, position = 0;
		for (int i = 0; i < goods.Count; i++)
		{
			if (goods[i].type_id == 10205)
			{
				type = goods[i].type_id;
				price = goods[i].price;
				position = goods[i].pos;
				goodId = goods[i].good_id;
				BuyItemBox box = m_buy_panel.GetComponent<BuyItemBox>();
				box.Init(srcid, goodId, position, page);
				box.SetItem(type, price);
				m_buy_panel.SetActive(true);
			}
		}
	}
	#endregion
}
