/*
 * Builds a cumulative-recharge reward panel from a server message. SetDate reads a claim code and
 * amount from the part before '#' and shows either a claimed marker or a claim button. It then
 * creates one SevenDayItem per reward entry after '#'. Items whose descriptions are already in
 * mItemDesp2 are set up at once; for the others it requests the description and rechecks every 0.5
 * s through UpdataInterDef and RefreshItemDef. Loaded icons share one Material per icon ID, and
 * Update animates the highlight that Item_Click moves onto a clicked item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CZLB : MonoBehaviour
{
    /***********************************************/
    public UILabel TopTip1;
    public UILabel Need;
    public UILabel TopTip2;
    public Transform Item;
	public GameObject ItemPrefab;
	public GameObject YLQ;
	public Shader Item_Shader;
	public UISprite LQButton;
	public UISprite SelectedEffect;
	/// <summary>
	/// Current frame of the highlight animation, cycling from 1 to 4.
	/// </summary>
	private int SelectedState = 1;
	public UIMsgReceive _UIMsgReceive;
    /***********************************************/
    public string BTMsg = string.Empty;
	private List<SevenDayItem> Items = new List<SevenDayItem>();
	/// <summary>
	/// Material cache keyed by icon ID, filled by LoadDone and LoadDone2 so that items with the
	/// same icon share one material.
	/// </summary>
	private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
	//金币兑换提示
	public int DuiHuanLv;
	
	private class LoadParam{
		public string IconID;
		public UITexture ItemTex;
	}

	private float mTime = 0.0f;

	void Awake () {
		SelectedEffect.gameObject.SetActive(false);
	}
	
	void Update () {
		//流光职业图集切换
		if(SelectedEffect.atlas != null)
		{
			// Dividing by timeScale keeps the rate steady when the game is slowed; while it is 0
			// (paused) the time holds still.
			mTime += Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : 0f;
			// Every 0.2 s the highlight sprite advances through 0001, 0002, 0003 and 0004, then
			// wraps back to 0001.
			if(mTime >= 0.2f)
			{
				mTime = 0.0f;
				SelectedState++;
				if (SelectedState > 4)
				{
					SelectedState = 1;
				}
				SelectedEffect.spriteName = "000" + SelectedState.ToString();
			}
		}
	}

    public void SetDate(string msg)
    {
		SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;
		// The first '#' section is code_amount. Code O shows the claimed marker YLQ; any other
		// code shows the claim button, with lingqu_a for E and lingqu_b otherwise.
		if(msg.Split(new char[]{'#'})[0].Split(new char[]{'_'})[0] == "O")
		{
			YLQ.SetActive(true);
		}else
		{
			
			if(msg.Split(new char[]{'#'})[0].Split(new char[]{'_'})[0] == "E")
			{
				LQButton.spriteName = "lingqu_a";
			}else{
				LQButton.spriteName = "lingqu_b";
			}
			//默认显示KE
			LQButton.gameObject.SetActive(true);
		}
		int amount = -1;
		// amount stays -1 if it is missing or not a number.
		int.TryParse(msg.Split(new char[]{'#'})[0].Split(new char[]{'_'})[1],out amount);
		
        TopTip1.text = "[b59a52]累计充值满[-]";
        Need.bitmapFont = Global.RankFont;
		// Example: amount 600 with DuiHuanLv 10 shows 60.
		Need.text = (amount/DuiHuanLv).ToString();//领取所需人民币数
		TopTip2.text = "[b59a52]元即可领取:[-]";
		// Places the second tip 4 units past the right end of the Need label, so it follows
		// however wide the number renders.
		TopTip2.transform.localPosition = new Vector3(Need.transform.localPosition.x + Need.localSize.x + 4,165);
		// Reward entries are typeid x count joined by '_'. For example, 1001x2_1002x5_ gives two
		// items at x 0 and 125, and the trailing empty entry ends the loop.
		string[] entries = msg.Split(new char[]{'#'})[1].Split(new char[]{'_'});
		for(int i=0; i < entries.Length; i++)
        {
			if(string.IsNullOrEmpty(entries[i]))
			{
				break;
			}
            GameObject item_obj = GameObject.Instantiate(ItemPrefab) as GameObject;
			item_obj.transform.parent = Item.transform;
			item_obj.transform.localScale = Vector3.one;
			item_obj.transform.localPosition = new Vector3 (i*125,0,0);
			SevenDayItem item_item = item_obj.GetComponent<SevenDayItem>();
			item_item.init(this.gameObject,int.MaxValue);
			item_item.Num.text = entries[i].Split(new char[]{'x'})[1];
			
			bool bFind = false;
			// The lock guards reads of the shared description table mItemDesp2. typeid stays -1 if
			// the id part is not a number.
			lock(Global.mInterClient.mItemDesp2)
			{
			int typeid = -1;
			int.TryParse(entries[i].Split(new char[]{'x'})[0],out typeid);
			item_obj.name = typeid.ToString();
			if(Global.mInterClient.mItemDesp2.ContainsKey(typeid))
			{
				bFind = true;
				
				item_item.TypeID = typeid;
				this.Items.Add(item_item);
				//初始化小项数据                
				string icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);
				item_item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				item_item.OpenEffect = true;
				item_item.StartLoading = true;
				// Picks one of four effect variants, 0 to 3, since the int overload of
				// Random.Range excludes its upper bound.
				item_item.mEffectID = Random.Range(0, 4);
				
				int quality = Global.mInterClient.mItemDesp2[typeid].mQuality;
				item_item.EffectColor = EquipUtil.GetEffectColor(quality);
				if(item_item.EffectColor.Equals(string.Empty))
				{
					item_item.OpenEffect = false;
				}
	
				string path = "data/i/" + icon + ".png";
				LoadParam param = new LoadParam();
				param.IconID = icon;
				param.ItemTex = item_item.ItemTex;
				Global.netload.LoadData(path, LoadDone, param, false);
			}
	
			if(!bFind)
			{
				// Asks the client for the missing description, then checks again after 0.5 s.
				// Until then the item has no TypeID or icon.
				Global.mInterClient.GetItemDesp(typeid, string.Empty);
				Dictionary<string ,System.Object> param = new Dictionary<string, object >();
				param.Add("typeid",typeid);
				param.Add("mItem",item_item);
				StartCoroutine("UpdataInterDef",param);
			}
			}
        }
    }

	private void LoadDone(object retValue, object param)
	{
		byte[] retVal = (byte[])retValue;
		LoadParam loadParam = (LoadParam)param;
		if (retVal != null)
		{
			Texture2D mPic = Global.byte2texture(retVal);
		    if(mPic != null){
				// If the icon ID is already cached, the newly decoded texture is destroyed and the
				// cached material reused, so rewards with the same icon hold one texture.
				if(ItemMat.ContainsKey(loadParam.IconID))
				{
					loadParam.ItemTex.material = ItemMat[loadParam.IconID];
					Destroy(mPic);
				}
				else
				{
					Material mat = new Material(Item_Shader);
					mat.mainTexture = mPic;
						
					loadParam.ItemTex.material = mat;
					ItemMat[loadParam.IconID] = mat;						
				}
				mPic = null;
			}
			retVal = null;
			
		}
	}

    private void LingQing()
    {
		Global.OpenCloseSound();

        Global.mInterClient.IconTalk("jfdh", string.Empty, BTMsg);
    }
	
	private void Item_Click(GameObject obj)
	{
        SevenDayItem mSevenDayItem = obj.GetComponent<SevenDayItem>();
	    //物品提示
		ItemTipPanel.Instance.Init(null, mSevenDayItem.TypeID, string.Empty, true, true, -1);
		ItemTipPanel.Instance.mTargetTip = SelectedEffect.gameObject;	
		SelectedEffect.gameObject.transform.parent = obj.transform.parent;
		SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x,obj.transform.localScale.y,obj.transform.localScale.z);
		// The highlight moves into the item's parent, takes the item's scale and sits 48 × scale.x
		// units to the right of the item.
		SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x + 48f*obj.transform.localScale.x,obj.transform.localPosition.y,obj.transform.localPosition.z);
        SelectedEffect.gameObject.SetActive(true);
	}

	//防止静默下载失败
	IEnumerator UpdataInterDef(object param)
	{
		yield return new WaitForSeconds(0.5f);
		RefreshItemDef(param);
	}
	
	private void RefreshItemDef(object param)
	{
		Dictionary<string,System.Object> dic = (Dictionary<string,System.Object>)param;
		int tmpTypeID = (int)dic["typeid"];
		SevenDayItem mItem = (SevenDayItem)dic["mItem"];
		bool bFind = false;
		lock(Global.mInterClient.mItemDesp2)
		{
			if(Global.mInterClient.mItemDesp2.ContainsKey(tmpTypeID))
			{
				bFind = true;
				
				mItem.TypeID = tmpTypeID;
				Items.Add(mItem);
				
				//初始化小项数据                
				string icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[tmpTypeID].mIconID);
				mItem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				mItem.OpenEffect = true;
				mItem.StartLoading = true;
				mItem.mEffectID = Random.Range(0, 4);
				
				int quality = Global.mInterClient.mItemDesp2[tmpTypeID].mQuality;
				mItem.EffectColor = EquipUtil.GetEffectColor(quality);
				if(mItem.EffectColor.Equals(string.Empty))
				{
					mItem.OpenEffect = false;
				}
				
				string icon_path = "data/i/" + icon + ".png";
				LoadParam icon_param = new LoadParam();
				icon_param.IconID = icon;
				icon_param.ItemTex = mItem.ItemTex;
				Global.netload.LoadData(icon_path, LoadDone2, icon_param, false);
			}
			// If the description is still missing, another check is scheduled, so checks repeat
			// every 0.5 s until it appears or the object's coroutines stop.
			if(!bFind)
			{
				dic = new Dictionary<string, System.Object>();
				dic.Add("typeid",tmpTypeID);
				dic.Add("mItem",mItem);
				StartCoroutine("UpdataInterDef",dic);
			}
		}
		
	}
	
	private void LoadDone2(object retValue, object param)
	{
		// Same handling as LoadDone, used for icons loaded after a retry.
		byte[] retVal = (byte[])retValue;
		LoadParam loadParam = (LoadParam)param;
		if (retVal != null)
		{
			Texture2D mPic = Global.byte2texture(retVal);
		    if(mPic != null){
				if(ItemMat.ContainsKey(loadParam.IconID))
				{
					loadParam.ItemTex.material = ItemMat[loadParam.IconID];
					Destroy(mPic);
				}
				else
				{
					Material mat = new Material(Item_Shader);
					mat.mainTexture = mPic;
						
					loadParam.ItemTex.material = mat;
					ItemMat[loadParam.IconID] = mat;						
				}
				mPic = null;
			}
			retVal = null;
			
		}
	}
}
