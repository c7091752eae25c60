/*
 * Shows one purchasable item with its price. A buy click forwards the item's type id, Msg, price
 * and CommonItem's name text to every registered handler. Setting ItemTypeId redraws the
 * CommonItem, and clicking the item opens the tip panel for that id.
 */
using UnityEngine;
using ZalvaNo;
using InterMsg;
using System;

public class CreditItem : MonoBehaviour {
	public UITexture _tex_icon;
	public UISprite _spr_effect;
	public UISprite _spr_curIcon;
	public UILabel _lbl_name;
	public UILabel _lbl_price;
	public GameObject _go_loading;
	public CommonItem m_item;

	int _itemTypeId;
	public int ItemTypeId {
		get {
			return _itemTypeId;
		}
		set {
			_itemTypeId = value;
			m_item.SetItem (_itemTypeId, true);
		}
	}

	int _price;
	public int Price {
		get {
			return _price;
		}
		set {
			_price = value;
			_lbl_price.text = _price.ToString ();
		}
	}

	public string Msg { get; set; }
	
	/// <summary>
	/// Handlers are added and never replaced, so each SetBuyButtonAction call adds another listener
	/// that fires on every buy click.
	/// </summary>
	Action<int, string, int, string> onBuy;
	public void SetBuyButtonAction (Action<int, string, int, string> action) {
		onBuy += action;
	}

	public void OnBuyButtonClick () {
		if (onBuy != null) {
			onBuy (ItemTypeId, Msg, Price, m_item.m_lbl_name.text);
		}
	}
	public void OnItemClick () {
		ItemTipPanel.Instance.Init (null, ItemTypeId, string.Empty, true, true);
	}
	public void OnButtonPress () {
		Global.OpenCloseSound ();
	}
	void SetItem (int typeId) {
		EquipUtil.GetDesp (typeId, (itemDef, param) => {
			SetName (itemDef.mName, itemDef.mQuality);
			SetIcon (ToolsID2String.tran (itemDef.mIconID));
			SetEffect (itemDef.mQuality);
		});
	}

	void SetName (string name, int quality) {
		// The "[-]" suffix ends the quality color that GetEffectColorCode puts in front of the
		// name.
		_lbl_name.text = EquipUtil.GetEffectColorCode (quality) + name + "[-]";
	}

	void SetIcon (string iconId) {
		string path = "data/i/" + iconId + ".png";
		
		Global.netload.LoadData(path, delegate(object result, object p) {
			byte[] retValue = (byte[])result;
			
			//加载图片
			Texture2D img = Global.byte2texture(retValue);
			// The loading indicator is hidden only after the icon bytes have been turned into a
			// texture.
			_tex_icon.mainTexture = img;
			_go_loading.SetActive (false);
		}, null);
	}

	void SetEffect (int quality) {
		_spr_effect.atlas = Global.uiMsgReceive.Res_ItemEffect;
		EquipUtil.AddItemEffect (_spr_effect, quality);
	}
}
