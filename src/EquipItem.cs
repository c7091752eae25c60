/*
 * Drives one equipment slot: a spinning loader, an icon, a quality effect, an upgrade count and an
 * animated shine shown on click. SetEquipInfo or LoadIcon marks the slot filled and shows the
 * loader. StartAsyncLoad fetches the item definition, OnGetDespCallback requests the icon bytes,
 * and LoadDone shows the icon, hides the loader and sets the quality color from the item
 * description table. Update spins the loader, cycles the shine frames and reapplies the quality
 * effect every frame. ClickHandler raises clickHandler and then opens the item tip for a filled
 * slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipItem : MonoBehaviour
{
	public EquipGemBar equipGemBar = null;
	public GameObject shine = null;
	public GameObject loading = null;
	public GameObject quality = null;
	public GameObject icon = null;
	public GameObject characterTip = null;
	public UILabel upgradeCount = null;

	public event System.Action<EquipItem> clickHandler;
	
	/// <summary>
	/// Cleared by Init and ClearData and set by LoadIcon; while it is true, a click only raises
	/// clickHandler.
	/// </summary>
	bool isEmpty = true;
	float loadingTime = 0;
	int shineIndex = 0;
	float shineTime = 0;
	string EffectColor = "";
	
	/// <summary>
	/// Passed on to the item tip panel; it stays -1 unless the two-argument SetEquipInfo sets it.
	/// </summary>
	int targetID = -1;
	
	public void Init()
	{
		loading.SetActive(false);
		quality.SetActive(false);
		EffectColor = "";
		shine.SetActive(false);
		icon.SetActive(false);
		isEmpty = true;
		
		if (characterTip != null)
			characterTip.SetActive (true);
		
		if (upgradeCount != null)
			upgradeCount.text = "";
	}

	private int typeId = 0;
	private bool xiexia = false;
	public void ShowXiexia()
	{
		xiexia = true;
	}

	void Update()
	{
		if (loading.activeSelf)
		{
			loadingTime += Time.deltaTime;
			// Each frame whose built-up time reaches 0.01 s turns the loader 8 degrees, and at
			// most one turn happens per frame.
			if(loadingTime >= 0.01f)
			{
				loadingTime = 0;
				loading.transform.Rotate(new Vector3(0, 0, -8));
			}
		}
		if (shine.activeSelf)
		{
			// Divides by timeScale so the shine keeps its pace while the game is slowed; while
			// the game stands at a timeScale of 0 the shine waits.
			if (Time.timeScale > 0)
				shineTime+=Time.deltaTime / Time.timeScale;
			if(shineTime >= 0.2f)
			{
				shineTime = 0;
				// The frames cycle from 0001 to 0004 every 0.2 s, and the first step goes from 0
				// to 1.
				shineIndex++;
				if(shineIndex > 4)
				{
					shineIndex = 1;
				}
				shine.GetComponent<UISprite>().spriteName = "000" + shineIndex;
			}
		}
		StartItemEffect();
		// 更新 SpriteX 角标 得显示状态 
		EquipUtil.SetSpriteXActive(spriteX, interItem);
	}

	public void SetQuality(int quality)
	{ 
		this.quality.SetActive(true);
		EffectColor = EquipUtil.GetEffectColor(quality);
		// A quality with no color code hides the quality sprite.
		if(EffectColor.Equals(""))
		{
			this.quality.SetActive(false);
		}
	}

	public void ClickHandler()
	{
		if (clickHandler != null)
			clickHandler ( this );
		
		// The tip uses the held item instance and falls back to the type id when only
		// SetEquipInfo(int) was used.
		if (!isEmpty)
		{
			shine.SetActive (true);
			if (interItem != null) {
				ItemTipPanel.Instance.Init (interItem, 0, "", false, true, targetID);
			} else {
				ItemTipPanel.Instance.Init (null, typeId, "", false, true, targetID);
			}
			ItemTipPanel.Instance.mTargetTip = shine;
			// After ShowXiexia, the tip's ResurrectionButton is wired to Xiexiahandler, which
			// calls Global.mInterClient.UndressItem with the item's position.
			if(xiexia)
			{
				Dictionary<string, ItemTipButtonMsg.ClickCallBack> clickCallBack 
					= new Dictionary<string, ItemTipButtonMsg.ClickCallBack>();
				clickCallBack.Add("ResurrectionButton", Xiexiahandler);
				ItemTipPanel.Instance.InitButton(clickCallBack);
			}
		}
	}

	void Xiexiahandler()
	{
		if(interItem != null)
		{
			Global.mInterClient.UndressItem(interItem.mPosition);
		}
	}
	
	void ClearData()
	{
		interItem = null;
		icon.GetComponent<UITexture>().mainTexture = null;
		if (upgradeCount != null)
			upgradeCount.text = "";
		isEmpty = true;
		EffectColor = "";
	}

	public void StartShine()
	{
	}

	public void StopShine()
	{
	}

	public InterMsg.InterItem interItem = null;
	public void SetEquipInfo(InterMsg.InterItem it, int targetID)
	{
		this.targetID = targetID;
		if (equipGemBar != null) {
			equipGemBar.SetTargetID (targetID);
		}
		SetEquipInfo (it);
	}

	public GameObject spriteX;
	private int mTypeId = 0;

	public void SetEquipInfo(InterMsg.InterItem it)
	{
		mTypeId = it.mTypeID;
		LoadIcon(it.mTypeID);
		// interItem has to be assigned before LoadUpgradeCount, which reads it.
		interItem = it;
		LoadUpgradeCount ();
	}

	void LoadUpgradeCount()
	{
		if (upgradeCount == null)
			return;

		int count = interItem.mUpgradeCount;
		if (count == 0)
		{
			upgradeCount.text = "";
			return;
		}
		
		upgradeCount.text = "+" + count.ToString ();
	}

	public void SetEquipInfo(int mTypeId)
	{
		// Only this overload clears the previous item, so the old interItem is not reused for the
		// tip or the X badge.
		ClearData();
		this.mTypeId = mTypeId;
		LoadIcon(mTypeId);
	}

	public void LoadIcon(int itemTypeId)
	{
		isEmpty = false;
		loading.SetActive(true);
		if (characterTip != null)
			characterTip.SetActive(false);

		StartAsyncLoad(itemTypeId);
	}
	
	public void HideLoading()
	{
		loading.gameObject.SetActive(false);
	}

	#region Load Icon

	void LoadDone(object retVal, object param)
	{
		byte[] bytes = retVal as byte[];
		Texture2D t = Global.byte2texture(bytes);
		icon.SetActive(true);
		icon.GetComponent<UITexture>().mainTexture = t;
		loading.SetActive(false);
		// Quality is looked up by mTypeId; when that description is not cached, EffectColor keeps
		// its previous value.
		if(Global.mInterClient.mItemDesp2.ContainsKey(mTypeId))
		{
			SetQuality(Global.mInterClient.mItemDesp2[mTypeId].mQuality);
		}
	}

	void StartAsyncLoad(int itemTypeId)
	{
		typeId = itemTypeId;
		EquipUtil.GetDesp(itemTypeId, OnGetDespCallback, null);
	}
	
	void OnGetDespCallback(InterMsg.InterItemDef itemDef, object param) 
	{
		string iconId = ToolsID2String.tran(itemDef.mIconID);
		string path = "data/i/"+iconId+".png";
		Global.netload.LoadData(path, LoadDone, null, true);
	}

	#endregion

	void StartItemEffect()
	{
		var uiSprite = quality.GetComponent<UISprite>();
		uiSprite.enabled = true;
		uiSprite.atlas = Global.uiMsgReceive.Res_ItemEffect;
		EquipUtil.AddItemEffect(uiSprite, EffectColor);
	}
}
