/*
 * Shows one item slot with an icon, a quality-colored name, a quality effect, an upgrade level and
 * a lock sign. Either SetItem overload stores the type id, shows the loading indicator and asks
 * EquipUtil.GetDesp for the item definition. The definition callback fills in the name, icon and
 * effect. SetIcon then loads the icon bytes and hides the loading indicator once the texture
 * arrives. Clicking opens the shared item tip panel for the stored type id.
 */
using UnityEngine;

public class CommonItem : MonoBehaviour
{
	public UITexture m_tex_icon;
	public UISprite m_spr_effect;
	public UILabel m_lbl_name;
	public UILabel m_lbl_strengthLv;
	public GameObject m_go_lockSign;
	public GameObject m_go_loading;
	public GameObject m_go_itemTip;
	
	private UIMsgReceive m_uiMsgReceive;
	
	/// <summary>
	/// Set by both SetItem overloads and read by OnClick to open the tip for this type.
	/// </summary>
	public int m_TypeId { get; protected set; }

	/// <summary>
	/// Read by SetName when the definition arrives, so it has to be set before GetDesp is called.
	/// </summary>
	bool m_isShowName = false;
	bool m_isLock = false;
	
	protected InterMsg.InterItem m_item;

	void Awake ()
	{
		// The tip marker stays hidden until OnClick shows it.
		if (m_go_itemTip)
			m_go_itemTip.SetActive(false);
	}
	
	void OnClick()
	{
		ItemTipPanel.Instance.Init (null, m_TypeId, "", true, true, -1);
		if (m_go_itemTip)
		{
			ItemTipPanel.Instance.mTargetTip = m_go_itemTip;	
			m_go_itemTip.SetActive (true);
		}
	}
	
	void OnPress()
	{
		Global.OpenCloseSound ();
	}
	
	public void SetItem(int typeId, bool isShowName = false, System.Action<InterMsg.InterItemDef> callback = null)
	{
		m_TypeId = typeId;
		m_isShowName = isShowName;
		
		m_go_loading.SetActive (true);
		m_tex_icon.mainTexture = null;
		
		// A bare type id carries no instance data, so inside the definition callback the strength
		// level is reset to 0 and the lock sign is hidden.
		EquipUtil.GetDesp(typeId, delegate(InterMsg.InterItemDef itemDef, object param) {
			
			// The empty catch swallows an exception from any step, and the remaining steps and the
			// caller's callback are then skipped.
			try
			{
				SetName (itemDef.mName, itemDef.mQuality);
				SetIcon (ToolsID2String.tran (itemDef.mIconID));
				SetEffect (itemDef.mQuality);
				SetStrengthLevel (0);
				EquipTagAdder.AddTag (m_tex_icon, itemDef);
				SetLock (false);
				
				if (callback != null)
					callback(itemDef);
			}
			catch {}
		}, null);
	}
	
	public void SetItem(InterMsg.InterItem item, bool isShowName = false, System.Action<InterMsg.InterItemDef> callback = null)
	{
		m_item = item;
		m_TypeId = item.mTypeID;
		m_isShowName = isShowName;
		
		m_go_loading.SetActive (true);
		m_tex_icon.mainTexture = null;
		
		EquipUtil.GetDesp(m_TypeId, delegate(InterMsg.InterItemDef itemDef, object param) {
			
			try
			{
				SetName (itemDef.mName, itemDef.mQuality);
				SetIcon (ToolsID2String.tran (itemDef.mIconID));
				SetEffect (itemDef.mQuality);
				
				if (callback != null)
					callback(itemDef);
			}
			catch {}
		}, null);
		
		// These steps use the instance data and run right away, without waiting for the definition
		// callback.
		SetStrengthLevel (m_item.mUpgradeCount);
		EquipTagAdder.AddTag (m_tex_icon, m_item);
		// Bit 0x1 of mItemFlags decides the lock sign; for example, flags 0x3 show it and flags
		// 0x2 hide it.
		SetLock ((item.mItemFlags & 0x1) != 0 );
	}
	
	void SetName (string name, int quality)
	{
		// An empty name clears the label but leaves its active state as it was.
		if(string.IsNullOrEmpty(name))
		{
			m_lbl_name.text = string.Empty;
			return;
		}
		m_lbl_name.gameObject.SetActive (m_isShowName);
		string color = EquipUtil.GetEffectColorCode (quality);
		// The color code opens a colored run and "[-]" closes it, so only the name is tinted.
		m_lbl_name.text = color + name + "[-]";
	}
	
	void SetIcon (string iconId)
	{
		string iconPath = "data/i/" + iconId + ".png";
		Global.netload.LoadData (iconPath, delegate(object result, object p) {
			byte[] bytes = (byte[])result;
			Texture2D texture = Global.byte2texture (bytes);
			m_tex_icon.mainTexture = texture;
			m_go_loading.SetActive (false);
		}, null, false);
	}
	
	void SetEffect (int quality)
	{
		EquipUtil.AddItemEffect(m_spr_effect, quality);
	}
	
	void SetStrengthLevel (int lv)
	{
		// Level 0 shows nothing, and level 3 shows "+3".
		if(lv==0)
			m_lbl_strengthLv.text = "";
		else
			m_lbl_strengthLv.text = "+" + lv.ToString ();	
	}
	
	void SetLock(bool isLock)
	{
		m_isLock = isLock;
		m_go_lockSign.SetActive (m_isLock);
	}
}
