/*
 * PubItemInit builds an item cell from an ItemParam. Creat parents and places the cell, shows the
 * stack count, finds the item instance and requests the item definition. The definition callback
 * stores the quality color and requests the icon bytes. LoadDone shows the icon, stops the loading
 * spin started in Awake and applies the quality effect. On_Click opens the item tip, notifies the
 * caller through SendMessage and moves the one shared selection effect onto this cell.
 */
using UnityEngine;

public class PubItemInit : MonoBehaviour
{
    public UILabel Num;
    public UILabel UpGradeCount;
    public UISprite ItemBG;
    public UISprite ItemEffect;
    public UITexture ItemTex;
    public Transform Loading;
	public GameObject SpriteX;
    public ItemParam mParam;
    string EffectColor = "";

    void Awake()
    {
        ItemEffect.spriteName = "";
        // Turns the loader 6 degrees every 0.01 s until LoadDone cancels the repeat.
        InvokeRepeating("StartLoading", 0, 0.01f);
    }

    void StartLoading()
    {
        Loading.Rotate(new Vector3(0, 0, -6));
    }

    public void Creat(System.Object param)
    {
        if (param == null)
        {
            Debug.Log("CreatNullItem");
            return;
        }
        mParam = (ItemParam)param;
		if(mParam!=null)
		{
			if (mParam.mParent != null)
	        {
	            transform.parent = mParam.mParent;
	            transform.localScale = mParam.mLocalScale;
	            transform.localPosition = mParam.mLocalPos;
				// A count of 0 or less leaves the Num label as it is.
				if(mParam.mZipNum>0)
				{
		            Num.text = mParam.mZipNum.ToString();
				}
	            InterMsg.InterItem item = null;
	            // A real slot position takes priority: the item is looked up in the main
	            // character's items while holding a lock on that collection, and mItem is used
	            // only when mPos is still int.MaxValue.
	            if (mParam.mPos != int.MaxValue)
	            {
	                lock (Global.mInterClient.mMainCharacter.mItems)
	                {
	                    if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(mParam.mPos))
	                    {
	                        InterMsg.InterItem it = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[mParam.mPos];
	                        if (it != null)
	                        {
	                            item = it;
	                        }
	                        it = null;
	                    }
	                }
	            }
	            else if (mParam.mItem != null)
	            {
	                item = mParam.mItem;
	            }
	            if (item != null)
	            {
	                SetByInterItem(item);
	            }

				// The icon and effect follow mParam.mTypeID, not the type of the item found above.
				EquipUtil.GetDesp(mParam.mTypeID, GetDespCallBack, null);
	        }
	        else
	        {
	            Debug.Log("NullParent");
	        }
		}
        else
        {
            Debug.Log("NullItemParam");
        }
    }

	void GetDespCallBack(InterMsg.InterItemDef itemDef, object param)
    {
        EffectColor = EquipUtil.GetEffectColor(itemDef.mQuality);
		string iconPath = ToolsID2String.tran (itemDef.mIconID);
        string icon = "data/i/" + iconPath + ".png";
        Global.netload.LoadData(icon, LoadDone, null, false);
    }

    void LoadDone(object bytes, object param)
    {
        byte[] bb = ((byte[])bytes);
        // When the bytes are null or fail to decode, nothing changes and the loader keeps
        // spinning.
        if (bb != null)
        {
            Texture2D t = Global.byte2texture(bb);
            if (t != null)
            {
                if (ItemTex != null)
                {
                    ItemTex.mainTexture = t;
                    EquipTagAdder.AddTag (ItemTex, mParam.mTypeID);
                }
                if (Loading != null)
                {
                    CancelInvoke("StartLoading");
                    Loading.gameObject.SetActive(false);
                }
                // GetDespCallBack set EffectColor before starting this load, so it is already
                // known here.
                if (!string.IsNullOrEmpty(EffectColor))
                {
                    EquipUtil.AddItemEffect(ItemEffect, EffectColor);
                }
                t = null;
            }
            bb = null;
        }
    }

    void SetByInterItem(InterMsg.InterItem it)
    {
        // Zero upgrades leaves the label unchanged; 5 shows "5" without a plus sign.
        if (it.mUpgradeCount > 0)
        {
            UpGradeCount.text = it.mUpgradeCount.ToString();
        }
		if (SpriteX!=null) {
			EquipUtil.SetSpriteXActive(SpriteX,it);
		}
    }

        public void On_Click()
        {
            if(mParam != null)
            {
                if(mParam.mItem != null)
                {
                    ItemTipPanel.Instance.Init(mParam.mItem, 0, "", true, true, -1);
                }
                else
                {
                    ItemTipPanel.Instance.Init(null, mParam.mTypeID, "", true, true, -1);
                }
                // The target receives the whole ItemParam, and a missing receiver method is
                // ignored.
                if(mParam.CallBackTarget!=null)
                {
                    mParam.CallBackTarget.SendMessage(mParam.CallBackMethod, mParam, SendMessageOptions.DontRequireReceiver);
                }
            }
            // One selection effect is created on the first click and reused after that, so only
            // one cell looks selected at a time. It is moved under this cell's parent and copies
            // the cell's local scale and position.
            if (Global.SelectItemEffect == null)
            {
                Global.SelectItemEffect = Instantiate(Resources.Load("ItemPrefab/SelectEffect", typeof(GameObject))) as GameObject;
            }
            ItemTipPanel.Instance.mTargetTip = Global.SelectItemEffect;
            Global.SelectItemEffect.gameObject.transform.parent = transform.parent;
            Global.SelectItemEffect.gameObject.transform.localScale = new Vector3(transform.localScale.x,transform.localScale.y, transform.localScale.z);
            Global.SelectItemEffect.gameObject.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
            Global.SelectItemEffect.SetActive(true);
        }
		
	public void ClickSound()
	{
		Global.OpenCloseSound ();	
	}
}

public class ItemParam
{
    public int mZipNum;
    /// <summary>
    /// int.MaxValue marks "no inventory slot", and Creat then falls back to mItem.
    /// </summary>
    public int mPos = int.MaxValue;
    public int mTypeID = -1;
    public InterMsg.InterItem mItem;
    public Transform mParent;
    public Vector3 mLocalPos = Vector3.zero;
    public Vector3 mLocalScale = Vector3.one;
    public GameObject CallBackTarget;
    public string CallBackMethod = "";
}
