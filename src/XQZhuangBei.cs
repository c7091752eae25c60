using UnityEngine;
using System.Collections.Generic;
using InterMsg;
using System;

///<summary>
///镶嵌界面的装备条目
///</summary>
public class XQZhuangBei : MonoBehaviour {
	public UISprite spriteEquipBarType;   // 类别图片
	public UILabel labelEquipBarName;     // 名称label
	public GameObject _hasFixGemTips;

	private XiangQian panel;
	public EquipGemBar _equipGemBar;

	/// <summary>
	/// 类别图片字典 key:装备位置 value:图片名字
	/// </summary>
	private Dictionary<string,string> equipTypeSpriteDic = new Dictionary<string, string>(){
		{"04","wuqi"},
		{"08","toukui"},
		{"06","yifu"},
		{"18","yaodai"},
		{"20","xiezi"},
		{"12","huwan"},
		{"13","huwan"},
		{"14","xianglian"},
		{"22","baoshi"},
		{"10","jiezhi"},
        {"11","jiezhi"}
	};
	/// <summary>
	/// 类别名称 key:装备位置 value:该装备位置的名字
	/// </summary>
	private Dictionary<string,string> equipTypeNameDic = new Dictionary<string, string>(){
        {"04","武器·装备栏"},
        {"08","头盔·装备栏"},
        {"06","衣服·装备栏"},
		{"18","腰带·装备栏"},
		{"20","鞋子·装备栏"},
        {"12","护腕(左)·装备栏"},
        {"13","护腕(右)·装备栏"},
        {"14","项链·装备栏"},
        {"22","宝石·装备栏"},
		{"10","戒指(左)·装备栏"},
        {"11","戒指(右)·装备栏"}
	};

	private EquipBarGemInfo info;
	public EquipBarGemInfo GetInfo(){
		return info;
	}
	/// <summary>
	/// 获取BarID
	/// </summary>
	public int GetBarID(){
		return info.mPosID;
	}
	/// <summary>
	/// 获取装备部位
	/// </summary>
	public int GetEquipPosition(){
		// Negates the last two digits of the bar id, so the result is zero or below; for example
		// 10004 gives -4.
		return info.mPosID%100*-1;
	}

	/// <summary>
	/// 获取孔类型
	/// </summary>
	/// <returns>The hole type.</returns>
	/// <param name="holeIndex">Hole index.</param>
	public int GetHoleType(int holeIndex){
		// Hole types are stored one above what callers use, so a stored 101 becomes 100, which
		// IsFit treats as "any gem". An index outside 0 to 3 gives 0.
		switch (holeIndex) {
		case 0: return info.mHoldType1-1;
		case 1: return info.mHoldType2-1;
		case 2: return info.mHoldType3-1;
		case 3: return info.mHoldType4-1;
		default: return 0;
		}
	}
	
	/// <summary>
	/// 获取孔的等级
	/// </summary>
	/// <returns>The hole level.</returns>
	/// <param name="holeIndex">Hole index.</param>
	public int GetHoleLevel(int holeIndex){
		switch (holeIndex) {
		case 0: return info.mHoldLevel1;
		case 1: return info.mHoldLevel2;
		case 2: return info.mHoldLevel3;
		case 3: return info.mHoldLevel4;
		default: return 0;
		}
	}

	/// <summary>
	/// 设置装备条目信息
	/// </summary>
	/// <param name="panel">Panel.</param>
	public void SetPanel(XiangQian panel){
		this.panel = panel;
	}

	/// <summary>
	/// 初始化条目信息
	/// </summary>
	/// <param name="info">Info.</param>
	public void Init(EquipBarGemInfo info){
		this.info = info;
		//初始化条目信息
		string key = info.mPosID.ToString().Substring(3);
		spriteEquipBarType.spriteName = equipTypeSpriteDic[key];
		labelEquipBarName.text = equipTypeNameDic[key];

		RefreshInfo();
	}

	/// <summary>
	/// 刷新装备信息
	/// </summary>
	public void RefreshInfo(){
		if(_equipGemBar!=null){
			//刷新装备
			_equipGemBar.position=GetEquipPosition();
        	// Sets position before the target id, so the bar's refresh sees the right slot.
        	_equipGemBar.SetTargetID((int)Global.mInterClient.mMainCharacter.mID);
		}

		_hasFixGemTips.SetActive(CheckGemTips());
	}

	/// <summary>
	/// 检查是否有可镶嵌的宝石
	/// </summary>
	/// <returns><c>true</c>, if gem tips was checked, <c>false</c> otherwise.</returns>
	public bool CheckGemTips(){
		// The tip shows when any one of the four holes has its level reached, has at least one
		// fitting gem, and has no gem in it yet.
		bool hasTip = false;
		
		//玩家的等级大于该条目的等级
		//镶嵌了宝石,则不算
		if(Global.mInterClient.mMainCharacter.mLevel>=info.mHoldLevel1 && GetFixGemCount(GetHoleType(0))>0 && GetGemIdBySlot(0)==0){
			hasTip = true;
		}
		if(Global.mInterClient.mMainCharacter.mLevel>=info.mHoldLevel2 && GetFixGemCount(GetHoleType(1))>0 && GetGemIdBySlot(1)==0){
			hasTip = true;		
		}
		if(Global.mInterClient.mMainCharacter.mLevel>=info.mHoldLevel3 && GetFixGemCount(GetHoleType(2))>0 && GetGemIdBySlot(2)==0){
			hasTip = true;	
		}
		if(Global.mInterClient.mMainCharacter.mLevel>=info.mHoldLevel4 && GetFixGemCount(GetHoleType(3))>0 && GetGemIdBySlot(3)==0){
			hasTip = true;	
		}
		
		return hasTip;
	}
	
	
	/// <summary>
	/// 获取可镶嵌数量
	/// </summary>
	/// <returns>The fix gem count.</returns>
	/// <param name="type">Type.</param>
	public int GetFixGemCount(int type){
		// Counts fitting gems in the bag by type, adding up stack sizes.
		Dictionary<int,int> dic = new Dictionary<int, int> ();
		//物品栏
		foreach(object value in Global.mInterClient.mMainCharacter.mItems.Values){
			InterItem item = (InterItem)value;
			if(item==null){
				continue;
			}
			if(!IsFit(item,type)){
				continue;
			}
			if(dic.ContainsKey(item.mTypeID)){
				dic[item.mTypeID]+=item.mZipNum;
			}else{
				dic.Add(item.mTypeID,item.mZipNum);
			}
		}
		//镶嵌任务中的宝石
		for (int i = 0; i < 4; i++) {
			int typeID = panel.InlayTask[i];
			if(dic.ContainsKey(typeID)){
				--dic[typeID];
			}
		}
		int returnValue=0;
		foreach (KeyValuePair<int,int> pair in dic) {
			returnValue+=pair.Value;
		}
		return returnValue;
	}
	
	/// <summary>
	/// 判断所给的宝石是否与这个条目要求的属性符合
	/// </summary>
	/// <returns><c>true</c>, if fit was ised, <c>false</c> otherwise.</returns>
	/// <param name="gem">Gem.</param>
	/// <param name="type">Type.</param>
	private bool IsFit(InterItem gem,int type){
		//只镶嵌在包裹里的
		if(!EquipUtil.IsItemInBag(gem)){
			return false;
		}
		// Only gem stones with a sub type are counted; a gem fits a hole when its sub type minus
		// 100 equals the hole type.
		if(!InterItemDef.IsGemStone(gem.mTypeID) || gem.mSubType==0){
			return false;
		}
		//任何宝石都符合条件
		if(type==100){
			return true;
		}
		if(gem.mSubType-100==type){
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// 获取镶嵌的宝石id
	/// </summary>
	/// <returns>The gem id.</returns>
	/// <param name="holeIndex">Hole index.</param>
	public int GetGemIdBySlot(int holeIndex){
		//当前装备镶嵌孔信息
		int barID = this.GetBarID ();
		EquipGemInfo messageInfo;
		// A bar with no inlay record counts as all holes empty, returning 0.
		if (!Global.mInterClient.mMainCharacter.mEquipGemInfoDic.TryGetValue (barID, out messageInfo)) {
			return 0;
		}
		//判断孔编号
		switch (holeIndex) {
		case 0: return messageInfo.mHoldItemId1;
		case 1: return messageInfo.mHoldItemId2;
		case 2: return messageInfo.mHoldItemId3;
		case 3: return messageInfo.mHoldItemId4;
		default: return 0;
		}
	}

	/// <summary>
	/// 刷新是否可镶嵌宝石的提示信息
	/// </summary>
	public void RefreshCanXiangQianTip(){
		
	}
	
	//点击装备图标
	public void EquipClick(){
		panel.SelectEquipBar (this);
	}
	public void PlaySound()
	{
		Global.OpenCloseSound();
	}
}
