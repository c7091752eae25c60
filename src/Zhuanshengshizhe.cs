/*
 * Fills a reborn NPC dialog from its tagged reply: costs go to three coloured labels, the required
 * item icons are loaded as textures, and the "<loccal save>" text becomes the help text.
 * setMessage parses the reply. Icons whose item definitions are not cached are requested, and
 * WaitItemDef polls until they arrive. SetItemTexture starts each download, and LoadDone_SetIcon
 * applies the result. Reborn sends the NPC talk unless the help label is showing or the NPC is too
 * far.
 */
using ZalvaNo;
using InterMsg;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Zhuanshengshizhe : MonoBehaviour
{
	public UILabel GoldLabel;

	public UILabel ZhuanshengdanLabel;

	public UILabel ShenmiaowanLabel;

	public UILabel HelpLabel;

	public GameObject helpPenal;

	public GameObject content;

	public UILabel completed;

	public XmlDataParse _xmlDataParse;

	public string message;

	public string needLevel;

	public string needMoney;

	public string haveSMW;

	public string needSMW;

	public string haveZSD;

	public string needZSD;

	public UnityEngine.Shader IconShader;

	public string helpcontent = string.Empty;

	public UIScrollBar Scroll;

	private string ImageFormat = ".png";

	/// <summary>
	/// Item id to the texture slot at the same index in mTextures. Because it is filled with
	/// Dictionary.Add, duplicate item ids in one reply throw.
	/// </summary>
	private Dictionary<int, UITexture> mItemTextures = new Dictionary<int, UITexture>();

	private List<int> mWaitDefList = new List<int>();

	public List<UITexture> mTextures = new List<UITexture>();

	public bool LockingSize = true;

	private void Update()
	{
		if (this.LockingSize)
		{
			// While LockingSize is set, the scroll bar size is forced to 0.19 every frame.
			this.Scroll.barSize = 0.19f;
		}
		this.Scroll.Karl_IsChange = true;
	}

	public void setMessage(XmlDataParse xmlDataParse)
	{
		// Nothing happens while the message field is null. Otherwise the field is replaced by the
		// reply's dialog text.
		if (this.message != null)
		{
			this._xmlDataParse = xmlDataParse;
			this.message = this._xmlDataParse.mDialogHtml;
			int start = this.message.IndexOf("<value>");
			int end = this.message.IndexOf("</value>");
			string text = string.Empty;
			if (start != -1 && end != -1)
			{
				text = this.message.Substring(start + 7, end - start - 7);
				string[] entries = text.Split(new char[]
				{
					','
				});
				// Reads six "<value>" fields by index, so fewer than six throws.
				this.needLevel = entries[0];
				this.needMoney = entries[1];
				this.haveSMW = entries[2];
				this.needSMW = entries[3];
				this.haveZSD = entries[4];
				this.needZSD = entries[5];
				this.initData();
				start = this.message.IndexOf("<item>");
				end = this.message.IndexOf("</item>");
				text = this.message.Substring(start + 6, end - start - 6);
				entries = text.Split(new char[]
				{
					','
				});
				int itemId = 0;
				this.mItemTextures.Clear();
				for (int i = 0; i < entries.Length; i++)
				{
					string[] nameAndId = entries[i].Split(new char[]
					{
						'_'
					});
					int.TryParse(nameAndId[1], out itemId);
					this.mItemTextures.Add(itemId, this.mTextures[i]);
					lock (Global.mInterClient.mItemDesp2)
					{
						if (Global.mInterClient.mItemDesp2.ContainsKey(itemId))
						{
							text = ToolsID2String.tran(Global.mInterClient.mItemDesp2[itemId].mIconID);
							text = "data/i/" + text + this.ImageFormat;
							this.SetItemTexture(text);
						}
						else
						{
							Global.mInterClient.GetItemDesp(itemId, string.Empty);
							this.mWaitDefList.Add(itemId);
						}
					}
				}
				if (this.mWaitDefList.Count > 0)
				{
					base.StartCoroutine(this.WaitItemDef());
				}
				start = this.message.IndexOf("<loccal save>");
				end = this.message.IndexOf("</loccal save>");
				// 13 is the length of "<loccal save>". "<br>" tags in the help text become line
				// breaks.
				this.helpcontent = this.message.Substring(start + 13, end - start - 13);
				this.helpcontent = this.TipStringHander(this.helpcontent);
			}
			else
			{
				// A reply without value tags is shown as plain text in completed, in place of the
				// content.
				this.completed.text = this.message;
				this.completed.gameObject.SetActive(true);
				this.content.SetActive(false);
			}
		}
	}

	private string TipStringHander(string desp)
	{
		if (!string.IsNullOrEmpty(desp))
		{
			desp = desp.Replace("<br>", "\n");
		}
		return desp;
	}

	private IEnumerator WaitItemDef()
	{
		string url = string.Empty;
		while (this.mWaitDefList.Count > 0)
		{
			// Walks backwards so RemoveAt is safe. Each id found loads its icon and leaves the
			// queue, and each missing id is requested again every 0.5 seconds.
			for (int i = this.mWaitDefList.Count - 1; i >= 0; i--)
			{
				lock (Global.mInterClient.mItemDesp2)
				{
					if (Global.mInterClient.mItemDesp2.ContainsKey(this.mWaitDefList[i]))
					{
						url = ToolsID2String.tran(Global.mInterClient.mItemDesp2[this.mWaitDefList[i]].mIconID);
						url = "data/i/" + url + this.ImageFormat;
						this.SetItemTexture(url);
						this.mWaitDefList.RemoveAt(i);
					}
					else
					{
						Global.mInterClient.GetItemDesp(this.mWaitDefList[i], string.Empty);
					}
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

	private void SetItemTexture(string url)
	{
		// Starts a load for every mapped item whose icon path equals url, so items that share an
		// icon all receive it.
		foreach (int itemId in this.mItemTextures.Keys)
		{
			lock (Global.mInterClient.mItemDesp2)
			{
				if (Global.mInterClient.mItemDesp2.ContainsKey(itemId))
				{
					string text = ToolsID2String.tran(Global.mInterClient.mItemDesp2[itemId].mIconID);
					text = "data/i/" + text + this.ImageFormat;
					if (text == url)
					{
						UITexture texture = this.mItemTextures[itemId];
						Global.netload.LoadData(text, new LoadCallback(this.LoadDone_SetIcon), texture, false);
					}
				}
			}
		}
	}

	private void initData()
	{
		this.InitGold();
		this.InitShenmiaowan();
		this.InitZhuanshengdan();
	}

	public void close()
	{
	}

	public void Help()
	{
		this.helpPenal.SetActive(!this.helpPenal.activeSelf);
		this.HelpLabel.text = this.helpcontent;
	}

	public void CancleHelp()
	{
		this.helpPenal.SetActive(false);
	}

	public void setHelpContent(string zhuanshenshuoming)
	{
		this.helpcontent = "\n" + zhuanshenshuoming;
	}

	public void Reborn()
	{
		if (this.HelpLabel.gameObject.activeInHierarchy)
		{
			this.CancleHelp();
			return;
		}

		// The first press while help is showing only closes the help. The distance check comes
		// second.
		if (DisplayMap.IsTooFar((uint)this._xmlDataParse.mCurNpcID))
		{
			Global.Alert("距离太远了！");
			this.close();
			return;
		}
		if (!this.HelpLabel.gameObject.activeInHierarchy)
		{
			Global.mInterClient.NpcTalk(this._xmlDataParse.mCurNpcID, "reborn");
		}
	}

	private void InitGold()
	{
		int money;
		int.TryParse(this.needMoney, out money);
		// Splits the amount into units of 100,000,000 (E) and of 10,000 (W). For example,
		// 230,000,000 gives yi 2 and wan 3000, shown as "2E3000W". Any part below 10,000 is
		// dropped, so 5,000 shows "0W".
		int yi = money / 100000000;
		int wan = money % 100000000 / 10000;
		string text;
		if (yi > 0 && wan > 0)
		{
			text = yi + "E" + wan + "W";
		}
		else if (yi > 0)
		{
			text = yi + "E";
		}
		else
		{
			text = wan + "W";
		}
		this.GoldLabel.text = "[ffff00]" + text + "[-]";
	}

	private void InitShenmiaowan()
	{
		int have;
		int.TryParse(this.haveSMW, out have);
		int need;
		int.TryParse(this.needSMW, out need);
		// Green when the held count meets the need and red otherwise; the "/ need" part is always
		// green.
		string color = (have >= need) ? "[00ff00]" : "[ff0000]";
		this.ShenmiaowanLabel.text = color + have + "[-][00ff00] / " + need + "[-]";
	}

	private void InitZhuanshengdan()
	{
		int have;
		int.TryParse(this.haveZSD, out have);
		int need;
		int.TryParse(this.needZSD, out need);
		string color = (have >= need) ? "[00ff00]" : "[ff0000]";
		this.ZhuanshengdanLabel.text = color + have + "[-][00ff00] / " + need + "[-]";
	}

	public void shenmiaowanInfo()
	{
		ItemTipPanel.Instance.Init(null, 0, "神妙丸", true, true, -1);
	}

	public void zhuanshengdanInfo()
	{
		ItemTipPanel.Instance.Init(null, 0, "转生丹", true, true, -1);
	}

	private void LoadDone_SetIcon(object retValue, object param)
	{
		byte[] bytes = (byte[])retValue;
		UITexture texture = (UITexture)param;
		// Leaves the texture unchanged if no bytes arrived or they fail to decode. Otherwise each
		// icon gets its own material built with IconShader.
		if (bytes == null)
		{
			return;
		}
		Texture2D image = Global.byte2texture(bytes);
		if (image == null)
		{
			return;
		}
		Material material = new Material(this.IconShader);
		material.mainTexture = image;
		texture.material = material;
	}
}
