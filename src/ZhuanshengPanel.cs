/*
 * Shows the main character's reborn panel: name, level, job, equipped items, status icons, and the
 * costs and resulting stats of the next rebirth. Start fills the character side from
 * Global.mInterClient.mMainCharacter, and SetPlayerEquip clears every slot before refilling it
 * from the character's items. The costs come from an NPC dialog reply. Init, the
 * ZHUANSHENG_UPDATE_SHOW message or UpdateShow pass that reply to SetMessage, which parses the
 * tagged sections into private fields and then lets SetInfo write them to the labels. Item
 * definitions that are not yet cached are requested, and a coroutine polls for them before the two
 * cost items are drawn.
 */
using ZalvaNo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZhuanshengPanel : CustomBehavior
{
	/// <summary>
	/// Hidden together with the cost labels when a reply carries no "&lt;value&gt;" section, and
	/// shown again when one does.
	/// </summary>
	public GameObject upLevel;

	public EquipItem toukui;

	public EquipItem xianglian;

	public EquipItem wuqi;

	public EquipItem xunzhang;

	public EquipItem huwanZuo;

	public EquipItem huwanYou;

	public EquipItem jiezhiZuo;

	public EquipItem jiezhiYou;

	public EquipItem moxieshi;

	public EquipItem yifu;

	public EquipItem yaodai;

	public EquipItem chibang;

	public EquipItem xiezi;

	public EquipItem baoshi;

	public EquipItem shenqi;

	public EquipItem shenjia;

	public EquipItem xuefu;

	public EquipItem hudun;

	public EquipItem anqi;

	public EquipItem hunzhu;

	/// <summary>
	/// Show the first two entries of the reply's "&lt;item&gt;" section, by the ids kept in firstId
	/// and secondId.
	/// </summary>
	public EquipItem firstItem;

	public EquipItem secondItem;

	public CharacterShow characterShow;

	public UILabel nameLbl;

	public UILabel level;

	public UILabel rebornLevel;

	public UILabel job;

	public UILabel power;

	public GameObject statTip;

	public UILabel statTipLabel;

	public GameObject itemPanel;

	/// <summary>
	/// needLevel through needZSD come from the six comma-separated "&lt;value&gt;" fields, in that
	/// order. They are reset to empty or zero when the reply lacks that section.
	/// </summary>
	private string needLevel;

	private int needGold;

	private int haveSMW;

	private int needSMW;

	private int haveZSD;

	private int needZSD;

	/// <summary>
	/// xieliang through zhandouli come, in declaration order, from the nine comma-separated
	/// "&lt;att&gt;" fields.
	/// </summary>
	private int xieliang;

	private int molinag;

	private int gongji_xiao;

	private int gongji_da;

	private int wufang_xiao;

	private int wufang_da;

	private int mofang_xiao;

	private int mofang_da;

	private int zhandouli;

	public UILabel xielianglbl;

	public UILabel molinaglbl;

	public UILabel gongjilbl;

	public UILabel wufanglbl;

	public UILabel mofanglbl;

	public UILabel zhandoulilbl;

	public UILabel gezhonggong;

	public UILabel needLevelLbl;

	public UILabel firstHasLbl;

	public UILabel secondHasLbl;

	public UILabel firstNeedLbl;

	public UILabel secondNeedLbl;

	public UILabel help;

	public UILabel needGoldLbl;

	public GameObject helpPanel;

	private int firstId;

	private int secondId;

	public XmlDataParse _XmlDataParse;

	public UILabel fromLbl;

	public UILabel toLbl;

	public GameObject btn;

	public GameObject[] GodStoveEquip;

	/// <summary>
	/// Icons are appended in creation order. Icon j is placed in statBgList[j], so the order of the
	/// checks in loadStat decides which background each icon lands in.
	/// </summary>
	private List<AttributeStatItem> statArr = new List<AttributeStatItem>();

	/// <summary>
	/// Item ids whose definitions were requested but are not yet in mItemDesp2. WaitItemDef empties
	/// this list.
	/// </summary>
	private List<int> mWaitDefList = new List<int>();

	public List<GameObject> statBgList = new List<GameObject>();

	/// <summary>
	/// Seconds left before statTip hides. Any negative value means no countdown is running;
	/// Stat_Click starts one at 2.
	/// </summary>
	private float hideAfter = -1f;

	public static string lastCharacterName = string.Empty;

	/// <summary>
	/// A null param is ignored. Any other param must be an XmlDataParse, otherwise the cast throws.
	/// </summary>
	public override void Init(object param)
	{
        if (param == null)
        {
            return;
        }
        this.SetMessage((XmlDataParse)param);
    }

	private void Awake()
	{
		// The listener is removed in OnDestroy with a new delegate for the same method and
		// instance. Delegates compare equal by target and method, so that removal matches this
		// one.
		MsgDispatch.AddListener(LocalMsgType.ZHUANSHENG_UPDATE_SHOW, new System.Action<object>(OnUpdateShow));
	}

	private void OnDestroy()
	{
		MsgDispatch.RemoveListener(LocalMsgType.ZHUANSHENG_UPDATE_SHOW, new System.Action<object>(OnUpdateShow));
	}

	private void OnUpdateShow(object param)
	{
		this.UpdateShow((XmlDataParse)param);
	}

	public void UpdateShow(XmlDataParse xmlDataParse)
	{
		this.SetMessage(xmlDataParse);
	}

	private void Start()
	{
		// The label shows mAllce here. SetInfo later overwrites it with the parsed zhandouli
		// whenever a reply is applied.
		nameLbl.text = Global.mInterClient.mMainCharacter.mName.ToString();
		power.text = Global.mInterClient.mMainCharacter.mAllce.ToString();
		level.text = Global.mInterClient.mMainCharacter.mLevel.ToString();
		if (Global.mInterClient.mMainCharacter.mRebornLevel > 0)
		{
			rebornLevel.text = "[ffff00][" + Global.mInterClient.mMainCharacter.mRebornLevel + "转]";

			// Level and job are moved sideways only when the reborn tag is shown, presumably to
			// leave room for it.
			Vector3 pos = level.transform.localPosition;
			pos.x = -238;
			level.transform.localPosition = pos;
			pos = job.transform.localPosition;
			pos.x = 52;
			job.transform.localPosition = pos;


		}

		fromLbl.text = Global.mInterClient.mMainCharacter.mRebornLevel.ToString();
		// Shows the rebirth step. For example, a current reborn level of 2 shows 2 and 3.
		toLbl.text = (Global.mInterClient.mMainCharacter.mRebornLevel + 1).ToString();
		// Only jobs 100, 101 and 102 set the job name, colour and the language string in
		// gezhonggong. Any other value leaves those labels as they were.
		switch (Global.mInterClient.mMainCharacter.mJob)
		{
		case 100:
			job.text = Global.GetRoleJobName(100);
			job.color = Color.red;
			gezhonggong.text = StringUtil.GetLanguage(35, new object[0]);
			break;
		case 101:
			job.text = Global.GetRoleJobName(101);
			job.color = Color.cyan;
			gezhonggong.text = StringUtil.GetLanguage(31, new object[0]);
			break;
		case 102:
			job.text = Global.GetRoleJobName(102);
			job.color = Color.green;
			gezhonggong.text = StringUtil.GetLanguage(30, new object[0]);
			break;
		}

		this.SetPlayerEquip();
		HideGodStoveEquip();
	}

	private void Update()
	{
		// Counts hideAfter down once per frame and hides the tip on the frame it drops below zero.
		// It stays negative until the next click.
		if (this.hideAfter >= 0f)
		{
			this.hideAfter -= Time.deltaTime;
			if (this.hideAfter < 0f)
			{
				this.statTip.SetActive(false);
			}
		}
	}

	public void SetAllEquipEmpty()
	{
		// Clears every slot before SetPlayerEquip refills them, so a slot with no item in mItems
		// is left empty instead of showing stale data.
		toukui.Init();
		xianglian.Init();
		wuqi.Init();
		xunzhang.Init();
		huwanZuo.Init();
		huwanYou.Init();
		jiezhiZuo.Init();
		jiezhiYou.Init();
		moxieshi.Init();
		yifu.Init();
		yaodai.Init();
		chibang.Init();
		xiezi.Init();
		baoshi.Init();
		shenqi.Init();
		shenjia.Init();
		xuefu.Init();
		anqi.Init();
		hudun.Init();
		hunzhu.Init();
	}

	public void SetEquipInfo(EquipItem equipItem, InterMsg.InterItem it)
	{
		equipItem.SetEquipInfo(it);
	}

	/// <summary>
	/// Maps a negative equipment position key from mItems to its slot widget. Positions not listed
	/// return null.
	/// </summary>
	private EquipItem GetPosEquip(int pos)
	{
		EquipItem result = null;
		switch (pos)
		{
		case -62:
			result = chibang;
			break;
		case -4:
			result = wuqi;
			break;
		case -6:
			result = yifu;
			break;
		case -8:
			result = toukui;
			break;
		case -10:
			result = jiezhiZuo;
			break;
		case -11:
			result = jiezhiYou;
			break;
		case -12:
			result = huwanZuo;
			break;
		case -13:
			result = huwanYou;
			break;
		case -14:
			result = xianglian;
			break;
		case -16:
			result = xunzhang;
			break;
		case -18:
			result = yaodai;
			break;
		case -20:
			result = xiezi;
			break;
		case -24:
			result = moxieshi;
			break;
		case -22:
			result = baoshi;
			break;
		case -84:
			result = shenqi;
			break;
		case -86:
			result = shenjia;
			break;
		case -70:
			result = anqi;
			break;
		case -72:
			result = xuefu;
			break;
		case -74:
			result = hunzhu;
			break;
		case -76:
			result = hudun;
			break;
		}
		return result;
	}

	public void SetPlayerEquip()
	{
		this.SetAllEquipEmpty();
		foreach (object current in Global.mInterClient.mMainCharacter.mItems.Keys)
		{
			int pos = (int)current;
			InterMsg.InterItem item = Global.mInterClient.mMainCharacter.mItems[current] as InterMsg.InterItem;
			// Items whose position has no slot (GetPosEquip returns null) are skipped.
			EquipItem posEquip = this.GetPosEquip(pos);
			if (posEquip != null)
			{
				this.SetEquipInfo(posEquip, item);
			}
		}
		// Runs after all slots are filled: loads the character model, builds the status icons,
		// hides the loading tip, then asks for the wing display.
		this.characterShow.LoadSelf();
		this.loadStat();
        Global.uiMsgReceive.HideLoadingTip();
		this.characterShow.GetZhuangShengWing();
	}

	/// <summary>
	/// Builds one status icon from a prefab. Its sprite is str, and its ButtonId is the id passed
	/// back to Stat_Click. The collider is set to 90 by 90 to match the 90-pixel background that
	/// loadStat gives the icon.
	/// </summary>
	private void CreateStat(string str, int id)
	{
		GameObject go = UnityEngine.Object.Instantiate(Resources.Load("OtherPlayerStatus/Prefab/PropertyStatItem")) as GameObject;
		AttributeStatItem stat = go.GetComponent<AttributeStatItem>();
		stat._Target = base.gameObject;
		stat.ItemBg.spriteName = str;
		stat.ButtonId = id;
		BoxCollider box = go.GetComponent<BoxCollider>();
		box.size = new Vector3(90f, 90f, box.size.z);
		this.statArr.Add(stat);
	}

	private void HideGodStoveEquip()
	{
		int mLevel = Global.mInterClient.mMainCharacter.mLevel;
		int mRebornLevel = Global.mInterClient.mMainCharacter.mRebornLevel;
		bool active = false;

		// The GodStoveEquip objects appear at level 70 or with any rebirth. For example, level 65
		// with no rebirth hides them all, while level 40 with one rebirth shows them.
		if (mLevel >= 70 || mRebornLevel >= 1)
		{
			active = true;
		}
		for (int i = 0; i < GodStoveEquip.Length; i++)
		{
			GodStoveEquip[i].gameObject.SetActive(active);
		}
	}

	public void Stat_Click(int id)
	{
		AttributeUtil attributeUtil = new AttributeUtil();
		// Fills the tip text for the clicked id, then moves the tip next to every icon that has
		// that ButtonId.
		this.statTipLabel.text = attributeUtil.GetStatText(id, Global.mInterClient.mMainCharacter);
		for (int i = 0; i < this.statArr.Count; i++)
		{
			if (this.statArr[i].ButtonId == id)
			{
				Vector3 position = this.statArr[i].transform.position;
				// Converts the icon's world position into itemPanel space, then offsets it by -150
				// and -180 so the tip sits below and to the left of the icon.
				Vector3 vector = this.itemPanel.transform.InverseTransformPoint(position);
				vector.x -= 150f;
				vector.y -= 180f;
				this.statTip.SetActive(true);
				this.hideAfter = 2f;
				this.statTip.transform.localPosition = vector;
			}
		}
	}

	private int CheckStarLevel()
	{
		if (Global.mInterClient.mMainCharacter == null)
		{
			return 0;
		}
		return Global.mInterClient.mMainCharacter.mGemStone;
	}

	public void Reborn()
	{
		// Talks to the NPC only if it is found and within range (see IsTooFar). Otherwise it shows
		// an alert and sends nothing.
		if (IsTooFar((uint)this._XmlDataParse.mCurNpcID))
		{
			Global.Alert("距离太远了！");
			return;
		}
		Global.mInterClient.NpcTalk(this._XmlDataParse.mCurNpcID, "reborn");
	}

	private void SetInfo()
	{
		this.power.text = this.zhandouli.ToString();
		this.xielianglbl.text = this.xieliang.ToString();
		this.molinaglbl.text = this.molinag.ToString();
		this.gongjilbl.text = this.gongji_xiao.ToString() + "-" + this.gongji_da;
		this.wufanglbl.text = this.wufang_xiao.ToString() + "-" + this.wufang_da;
		this.mofanglbl.text = this.mofang_xiao.ToString() + "-" + this.mofang_da;
		this.needLevelLbl.text = this.needLevel + "级";
		this.needGoldLbl.text = this.needGold.ToString();
		// A count below its requirement is wrapped in red markup. For example, haveSMW 3 with
		// needSMW 5 gives "[ff0000]3[-]" next to "/5".
		if (this.haveSMW >= this.needSMW)
		{
			this.firstHasLbl.text = this.haveSMW.ToString();
		}
		else
		{
			this.firstHasLbl.text = "[ff0000]" + this.haveSMW.ToString() + "[-]";
		}
		this.firstNeedLbl.text = "/" + this.needSMW;
		if (this.haveZSD >= this.needZSD)
		{
			this.secondHasLbl.text = this.haveZSD.ToString();
		}
		else
		{
			this.secondHasLbl.text = "[ff0000]" + this.haveZSD.ToString() + "[-]";
		}
		this.secondNeedLbl.text = "/" + this.needZSD;
	}

	/// <summary>
	/// SetInfo runs after the parse, so a reply without costs also writes the zeroed values to the
	/// labels.
	/// </summary>
	public void SetMessage(XmlDataParse xmlDataParse)
	{
		this._XmlDataParse = xmlDataParse;
		this.SetMessage(this._XmlDataParse.mDialogHtml);
		this.SetInfo();
	}

	private IEnumerator WaitItemDef()
	{
		// Polls every 0.5 seconds, asking again for each id that is still missing, until every
		// definition has arrived. Only then does it draw both cost items.
		while (this.mWaitDefList.Count > 0)
		{
			// Walks backwards so that RemoveAt does not shift an entry that has not been visited
			// yet.
			for (int i = this.mWaitDefList.Count - 1; i >= 0; i--)
			{
				lock (Global.mInterClient.mItemDesp2)
				{
					if (Global.mInterClient.mItemDesp2.ContainsKey(this.mWaitDefList[i]))
					{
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
		this.firstItem.SetEquipInfo(this.firstId);
		this.secondItem.SetEquipInfo(this.secondId);
	}

	public static bool IsSuccessInfo(string message)
	{
		// Returns false whenever the message contains a "<value>" tag, and true otherwise.
		return !message.Contains("<value>");
	}

	private void SetMessage(string message)
	{
		if (message == null)
		{
			return;
		}
		// The parse expects sections in the form "<value>a,b,...</value>". The offsets 7, 5 and 6
		// are the lengths of "<value>", "<att>" and "<item>".
		this.mWaitDefList.Clear();
		int start = message.IndexOf("<value>");
		int end = message.IndexOf("</value>");
		string text = string.Empty;
		if (start != -1 && end != -1)
		{
			text = message.Substring(start + 7, end - start - 7);
			// Shown again after a reply without costs hid them.
			this.btn.SetActive(true);
			this.upLevel.SetActive(true);
			this.firstHasLbl.gameObject.SetActive(true);
			this.secondHasLbl.gameObject.SetActive(true);
			this.firstNeedLbl.gameObject.SetActive(true);
			this.secondNeedLbl.gameObject.SetActive(true);
			string[] entries = text.Split(new char[]
			{
				','
			});
			// Fewer than six fields leave the previous cost values in place.
			if (entries.Length >= 6)
			{
				this.needLevel = entries[0];
				this.needGold = Convert.ToInt32(entries[1]);
				this.haveSMW = Convert.ToInt32(entries[2]);
				this.needSMW = Convert.ToInt32(entries[3]);
				this.haveZSD = Convert.ToInt32(entries[4]);
				this.needZSD = Convert.ToInt32(entries[5]);
			}

			// The "<att>" section is read by index up to entry 8, so it needs at least nine
			// fields.
			start = message.IndexOf("<att>");
			end = message.IndexOf("</att>");
			text = message.Substring(start + 5, end - start - 5);
			entries = text.Split(new char[]
			{
				','
			});
			this.gongji_xiao = Convert.ToInt32(entries[0]);
			this.gongji_da = Convert.ToInt32(entries[1]);
			this.wufang_xiao = Convert.ToInt32(entries[2]);
			this.wufang_da = Convert.ToInt32(entries[3]);
			this.mofang_xiao = Convert.ToInt32(entries[4]);
			this.mofang_da = Convert.ToInt32(entries[5]);
			this.xieliang = Convert.ToInt32(entries[6]);
			this.molinag = Convert.ToInt32(entries[7]);
			this.zhandouli = Convert.ToInt32(entries[8]);
			start = message.IndexOf("<item>");
			end = message.IndexOf("</item>");
			text = message.Substring(start + 6, end - start - 6);
			entries = text.Split(new char[]
			{
				','
			});
			int itemId = 0;
			for (int i = 0; i < entries.Length; i++)
			{
				// Each item entry has the form text_id, and the number after the first underscore
				// is the id. If that number fails to parse, TryParse writes 0. Only entries 0 and
				// 1 set firstId and secondId.
				string[] nameAndId = entries[i].Split(new char[]
				{
					'_'
				});
				int.TryParse(nameAndId[1], out itemId);
				if (i == 0)
				{
					this.firstId = itemId;
				}
				else if (i == 1)
				{
					this.secondId = itemId;
				}
				lock (Global.mInterClient.mItemDesp2)
				{
					// Only ids not yet cached are requested and queued. If every id is cached, the
					// items are drawn at once, below.
					if (!Global.mInterClient.mItemDesp2.ContainsKey(itemId))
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
			else
			{
				this.firstItem.SetEquipInfo(this.firstId);
				this.secondItem.SetEquipInfo(this.secondId);
			}
			start = message.IndexOf("<loccal save>");
			end = message.IndexOf("</loccal save>");
		}
		else
		{
			// A reply without both value tags is treated as a plain message: the content is
			// hidden, the text is shown in an alert, the button is disabled and all parsed state
			// is reset.
			this.HideContent();
			Global.Alert(message);
			this.btn.SetActive(false);
			this.needLevel = string.Empty;
			this.needGold = 0;
			this.haveSMW = 0;
			this.needSMW = 0;
			this.haveZSD = 0;
			this.needZSD = 0;
			this.gongji_xiao = 0;
			this.gongji_da = 0;
			this.wufang_xiao = 0;
			this.wufang_da = 0;
			this.mofang_xiao = 0;
			this.mofang_da = 0;
			this.xieliang = 0;
			this.molinag = 0;
			this.zhandouli = 0;
			this.firstId = 0;
			this.secondId = 0;
		}
	}

	public static bool IsTooFar(uint npcid)
	{
		// Returns true if the NPC id is not found as a DisplayObjectPlayer in the middle layer.
		// Otherwise it compares logical positions with DisplayMap.mTarget: a difference above 5 on
		// either axis is too far. For example, dx 6 is too far, while dx 5 with dy 5 is not.
		DisplayObjectPlayer displayObjectPlayer = DisplayMap.mLayerMid.find_object(npcid) as DisplayObjectPlayer;
		if (displayObjectPlayer == null)
		{
			return true;
		}
		if (Mathf.Abs(DisplayMap.mTarget.mLogicPositionX - displayObjectPlayer.mLogicPositionX) > 5 || Mathf.Abs(DisplayMap.mTarget.mLogicPositionY - displayObjectPlayer.mLogicPositionY) > 5)
		{
			return true;
		}
		return false;
	}

	private void loadStat()
	{
		// Adds icons in a fixed order: soul level, VIP, guild title 1000, one money tier, star
		// level, ring effects, then upgrade count.
		if (Global.mInterClient.mMainCharacter.yuanshenlevel > 0)
		{
			this.CreateStat("yuanshenb", 1);
		}
		if (VIP.VIPTIME > 0)
		{
			this.CreateStat("huangguan", 2);
		}
		if (Global.mInterClient.mMainCharacter.mGuildTitle == 1000)
		{
			this.CreateStat("maozi", 3);
		}
		// Only one money tier applies. For example, 2,500,000 is in the range from 1,000,000 up to
		// 10,000,000 and gets yuanbao2 with id 5. Amounts below 100,000 get no icon.
		if (Global.mInterClient.mMainCharacter.mGameMoney >= 100000 && Global.mInterClient.mMainCharacter.mGameMoney < 1000000)
		{
			this.CreateStat("yuanbao3", 4);
		}
		else if (Global.mInterClient.mMainCharacter.mGameMoney >= 1000000 && Global.mInterClient.mMainCharacter.mGameMoney < 10000000)
		{
			this.CreateStat("yuanbao2", 5);
		}
		else if (Global.mInterClient.mMainCharacter.mGameMoney >= 10000000)
		{
			this.CreateStat("yuanbao1", 6);
		}
		int starLevel = this.CheckStarLevel();
		// Star levels 5 to 10 use the level itself as the sprite name, and the id comes from
		// AttributeUtil.starLevelDictionary.
		if (starLevel >= 5 && starLevel <= 10)
		{
			string str = starLevel.ToString();
			int id = AttributeUtil.starLevelDictionary[starLevel];
			this.CreateStat(str, id);
		}
		// Effect key to icon id. The sprite name is the id as text, and key 4 has no entry.
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		dictionary.Add(1, 50103);
		dictionary.Add(2, 50104);
		dictionary.Add(3, 50105);
		dictionary.Add(5, 50107);
		dictionary.Add(6, 50108);
		dictionary.Add(7, 50109);
		dictionary.Add(8, 50110);
		dictionary.Add(9, 50111);
		// mEquipEffect is turned into a binary digit string, and hasRingEffect checks it against
		// each key.
		string text = Convert.ToString(Global.mInterClient.mMainCharacter.mEquipEffect, 2);
		using (Dictionary<int, int>.Enumerator enumerator = dictionary.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, int> current = enumerator.Current;
				if (new AttributeUtil().hasRingEffect(text, current.Key))
				{
					this.CreateStat(current.Value.ToString(), current.Value);
				}
			}
		}
		if (Global.mInterClient.mMainCharacter.mUpgradeCount >= 6)
		{
			this.CreateStat("qianghua", 100);
		}
		// statBgList must hold at least as many entries as statArr, or the index throws.
		for (int i = this.statArr.Count, j = 0; j < i; j++)
		{
			this.statArr[j].transform.parent = this.statBgList[j].transform;
			this.statArr[j].transform.localPosition = Vector3.zero;
			this.statArr[j].transform.localScale = Vector3.one;
			this.statArr[j].ItemBg.depth = 12;
			this.statArr[j].ItemBg.width = 90;
			this.statArr[j].ItemBg.height = 90;
		}
	}

	/// <summary>
	/// Hides the upgrade block and the cost labels, and stops the loading state of both cost items.
	/// </summary>
	private void HideContent()
	{
		this.upLevel.SetActive(false);
		this.firstHasLbl.gameObject.SetActive(false);
		this.secondHasLbl.gameObject.SetActive(false);
		this.firstNeedLbl.gameObject.SetActive(false);
		this.secondNeedLbl.gameObject.SetActive(false);
		this.firstItem.HideLoading();
		this.secondItem.HideLoading();
	}
}
