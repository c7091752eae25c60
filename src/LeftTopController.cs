/*
 * Runs the top-left HUD: portrait, gold and ingot labels, power digits, level and name with a
 * reborn badge, the VIP button, the attack-mode warning flash, and the level gate on the
 * power-analysis entry. Start subscribes six MsgDispatch handlers and OnDestroy removes the same
 * six, while the red-point handler is added and removed in OnEnable and OnDisable. The lowercase
 * start() resets the flash at once and refreshes the character data half a second later through
 * wait. CheckLevel fetches SALevel over HTTP on each enable, and UpdateLevelAndName,
 * SmallAssistantClick and CheckLevel compare it with level plus reborn level times 100.
 * AttackModePromptTime is shared by AttackModePrompt, the flash coroutine, OnEnable and start().
 */
using System.Collections.Generic;

using UnityEngine;
using InterMsg;
using System.Collections;
using System;
using System.Text.RegularExpressions;
using ZalvaNo;
using LitJson;

public class LeftTopController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it refers to the instance whose Awake ran last.
	/// </summary>
	public static LeftTopController Instance;

    /// <summary>
    /// Start replaces this with the portrait's transform, so a value set in the Inspector does not
    /// last past Start.
    /// </summary>
    public Transform GuideBG;
    public UIMsgReceive _UIMsgReceive = null;

    public GameObject BuffButton;
    public GameObject RolePanel;
    public UISprite AttackMode;
    public UISprite AttackModeBg;
	public GameObject redPoint;
    public UISprite Portrait;
    public UISprite VipButtonBg;
    public GameObject VIPTip;

    public UILabel lblYuanbao;
    public UILabel lblJinbi;
    public UILabel labelName;
    public UILabel labelLevel;
    public UISprite spriteLevelBg;
    public AFFrameAnimation SAEffect;
    public List<UISprite> powerSpriteList;

    /// <summary>
    /// Seconds of warning flash left. Above 0 means the flash is running, or was stopped by
    /// disabling and is waiting for OnEnable to resume it.
    /// </summary>
    private float AttackModePromptTime = 0;

    /// <summary>
    /// Level gate for the power-analysis entry, compared with level + rebornLevel * 100. For
    /// example, level 50 with reborn 2 gives 250. It stays 0 until CheckLevel parses a value.
    /// </summary>
    private int SALevel;
    /// <summary>
    /// Shown by SmallAssistantClick when the gate is not met. It is filled from the text after the
    /// first '#' in the fetched file.
    /// </summary>
    private string SANotice = string.Empty;

    /// <summary>
    /// Male portrait sprite names by job. SetPortrait indexes this map directly, so a job that is
    /// not a key throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, string> boyJobHeadDic = new Dictionary<int, string>()
    {
        {(int)JobType.JobSoldier, "MaleSoldiers"},
        {(int)JobType.JobMagi, "MaleMaster"},
        {(int)JobType.JobTaoist, "MalePriests"}
    };
    private Dictionary<int, string> girlJobHeadDic = new Dictionary<int, string>()
    {
        {(int)JobType.JobSoldier, "FemaleSoldiers"},
        {(int)JobType.JobMagi, "FemaleMaster"},
        {(int)JobType.JobTaoist, "FemalePriests"}
    };

    /// <summary>
    /// Hides the effect before any level is known, so only UpdateLevelAndName can switch it on once
    /// the gate is met.
    /// </summary>
    void Awake()
    {
        Instance = this;
        SAEffect.enabled = false;
        SAEffect.gameObject.SetActive(false);
    }
	// Use this for initialization
	void Start ()
    {
        // VIP_REFRESH gets two handlers: RefreshVIPStatus swaps the button sprite, and
        // VIPDRAWSTATUS reads the message's dictionary for the tip.
        MsgDispatch.AddListener((int)MSGINTERGER.SHOW_ROLE_PANEL, OnHideRolePanelTrue);
        MsgDispatch.AddListener((int)MSGINTERGER.HIDE_ROLE_PANEL, OnHideRolePanelFalse);
        MsgDispatch.AddListener((int)MSGINTERGER.VIP_REFRESH, RefreshVIPStatus);
        MsgDispatch.AddListener((int)MSGINTERGER.RECEIVE_VIP_INFO, RefreshVIPStatus);
        MsgDispatch.AddListener((int)MSGINTERGER.PRIVILEGE_REFRESH, RefreshVIPStatus);
        MsgDispatch.AddListener((int)MSGINTERGER.VIP_REFRESH, VIPDRAWSTATUS);
        // Sets the initial VIP sprite. It returns without change if the client or main character
        // is not ready yet.
        RefreshVIPStatus();
        GuideBG = Portrait.transform;
        OnUpdateRedPointTip();
	}

    /// <summary>
    /// Removes exactly the six subscriptions Start added. The red-point subscription is removed by
    /// OnDisable.
    /// </summary>
    void OnDestroy()
    {
        MsgDispatch.RemoveListener((int)MSGINTERGER.SHOW_ROLE_PANEL, OnHideRolePanelTrue);
        MsgDispatch.RemoveListener((int)MSGINTERGER.HIDE_ROLE_PANEL, OnHideRolePanelFalse);
        MsgDispatch.RemoveListener((int)MSGINTERGER.VIP_REFRESH, RefreshVIPStatus);
        MsgDispatch.RemoveListener((int)MSGINTERGER.RECEIVE_VIP_INFO, RefreshVIPStatus);
        MsgDispatch.RemoveListener((int)MSGINTERGER.PRIVILEGE_REFRESH, RefreshVIPStatus);
        MsgDispatch.RemoveListener((int)MSGINTERGER.VIP_REFRESH, VIPDRAWSTATUS);
    }

    void OnEnable()
    {
        // Fetches the level threshold again every time the panel is enabled. Until the fetch
        // finishes, SALevel is 0, so every level passes the check; the fetch then turns the effect
        // off again below the threshold.
        StartCoroutine("CheckLevel");
        // A flash that hiding the panel stopped runs on when it is shown again.
        if (AttackModePromptTime > 0)
            StartCoroutine("AttackModePromptUpdate");
        MsgDispatch.AddListener((int)MSGINTERGER.UPDATE_REDPOINT_TIP, OnUpdateRedPointTip);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener((int)MSGINTERGER.UPDATE_REDPOINT_TIP, OnUpdateRedPointTip);
    }

    /// <summary>
    /// The message parameter is ignored; the state comes from RedPointTipsData.
    /// </summary>
    void OnUpdateRedPointTip(object param = null)
    {
        var haveRedPoint = RedPointTipsData.HasCharacterRedPoint();
        redPoint.SetActive(haveRedPoint);
    }

    /// <summary>
    /// Destroys the objects of all active RisingText components on this object and its children.
    /// Inactive ones are not returned by GetComponentsInChildren.
    /// </summary>
    public void ClearCritText()
    {
        foreach (RisingText RT in
                this.transform.GetComponentsInChildren<RisingText>())
        {
                Destroy(RT.gameObject);
        }
    }
    /// <summary>
    /// Opens the "afmenu" full-shield window on the recharge tab of the server-opening activity.
    /// </summary>
    public void OpenChongzhiJiemian()
    {
        Global.OpenCloseSound();
        FullShieldWindowMsg msg = new FullShieldWindowMsg("开服活动", null, "充值");
        AFUIManager.GetInstance().Open("afmenu", msg);
    }
    
    //刷新元宝金币
    public void UpdateYuanbaoJinbi()
    {
        // Gold is shortened by integer division. For example, 123,456,789 gives billion 1, a
        // remainder of 23,456,789 and tenthousand 2345, so the label reads "1e2345w". 56,789 reads
        // "5w", and 9,999 or less is shown whole.
        int n = Global.mInterClient.mMainCharacter.mGameMoney;
        int billion = 0;
        int tenthousand = 0;

        if (n > 99999999)
        {
            billion = n / 100000000;

            n -= billion * 100000000;

            tenthousand = n / 10000;
            lblJinbi.text = billion + "e" + tenthousand + "w";
        }
        else if (n > 9999)
        {
            tenthousand = n / 10000;
            lblJinbi.text = tenthousand + "w";
        }
        else
        {
            lblJinbi.text = n.ToString();
        }

        // Ingots (mVCoin) use the same thresholds and format as gold above.
        n = Global.mInterClient.mMainCharacter.mVCoin;

        if (n > 99999999)
        {
            billion = n / 100000000;

            n -= billion * 100000000;

            tenthousand = n / 10000;
            lblYuanbao.text = billion + "e" + tenthousand + "w";
        }
        else if (n > 9999)
        {
            tenthousand = n / 10000;
            lblYuanbao.text = tenthousand + "w";
        }
        else
        {
            lblYuanbao.text = n.ToString();
        }
	}
    
    //初始化所有数据
	public void start()
	{
        // Only the data refresh waits half a second. The flash reset below runs at once.
        StartCoroutine(wait());
        // Stopping by name works because the flash coroutine is always started by name.
        StopCoroutine("AttackModePromptUpdate");
        AttackModePromptTime = 0;
        AttackMode.alpha = 1f;
        AttackMode.color = new Color(1f, 1f, 1f);
	}
	
	/// <summary>
	/// Shows one sprite per decimal digit of mAllce, each named after its digit, and hides the
	/// unused sprites. For example, 4705 sets "4","7","0","5" on the first four sprites. The list
	/// must have at least as many sprites as there are digits.
	/// </summary>
	public void UpdatePower()
	{
		string powerStr = Global.mInterClient.mMainCharacter.mAllce.ToString();
		int powerCount = powerStr.Length;
		int spriteCount = powerSpriteList.Count;
		
		for (int i = 0; i < powerCount; ++i)
		{
			string number = powerStr.Substring(i, 1);
			powerSpriteList[i].spriteName = number;
			powerSpriteList[i].gameObject.SetActive(true);
		}
		
		for (int i = powerCount; i < spriteCount; ++i)
		{
			powerSpriteList[i].gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Flashes the mode icon only when the character is in Attack mode and its target is a player.
    /// The first call starts a 3-second flash. Calls during a flash reset the timer to 3 without
    /// starting a second coroutine.
    /// </summary>
    public void AttackModePrompt(int SkillID)
    {
        if (Global.mInterClient.mMainCharacter == null ||
            DisplayMap.mTarget == null ||
            DisplayMap.mTarget.AttackTarget == null)
        {
            return;
        }
        if (Global.mInterClient.mMainCharacter.mAttackMode != (int)global::AttackMode.Attack) return;
        if (DisplayMap.mTarget.AttackTarget.mObjectType != (int)DisplayObjType.DOT_PLAYER) return;                    // 攻击目标是玩家
        if (AttackModePromptTime <= 0)
        {
            AttackModePromptTime = 3;
            StartCoroutine("AttackModePromptUpdate");
        }
        else
        {
            AttackModePromptTime = 3;
        }
    }

    /// <summary>
    /// Sets the level label, the name without its server tag, and the reborn badge. It can also
    /// switch on the power-analysis effect.
    /// </summary>
    public void UpdateLevelAndName()
    {
        string level = Global.mInterClient.mMainCharacter.mLevel.ToString();
        labelLevel.text = level;
        //中文名去掉服务器名
        string name = Global.mInterClient.mMainCharacter.mName;
        if (!string.IsNullOrEmpty(name))
        {
            // Matches a bracketed "…区】" server tag in the name; the label shows the name without it.
            Regex regex = new Regex("【(.*?)区】");
            Match match = regex.Match(name);
            // match.Value is empty when there is no tag, so names without one are left unchanged.
            if (regex != null && !string.IsNullOrEmpty(match.Value))
            {
                name = name.Replace(match.Value, string.Empty);
            }
        }
        labelName.text = name;
        int rebornLevel = Global.mInterClient.mMainCharacter.mRebornLevel;
        spriteLevelBg.gameObject.SetActive((rebornLevel > 0) ? true : false);

        // Badge by reborn level: 1 is "lan", 2 is "zi", 3 is "jin", and 4 or higher is "cheng". At
        // 0 the badge is hidden.
        if (rebornLevel >= 4)
        {
            spriteLevelBg.spriteName = "dengjiq_cheng";
        }
        else if (rebornLevel >= 3)
        {
            spriteLevelBg.spriteName = "dengjiq_jin";
        }
        else if (rebornLevel >= 2)
        {
            spriteLevelBg.spriteName = "dengjiq_zi";
        }
        else if (rebornLevel >= 1)
        {
            spriteLevelBg.spriteName = "dengjiq_lan";
        }
        else
        {
            spriteLevelBg.gameObject.SetActive(false);
        }

        // Only switches the effect on. Switching it off when below the gate happens in CheckLevel
        // once the threshold arrives.
        if (!SAEffect.enabled && (Global.mInterClient.mMainCharacter.mLevel + Global.mInterClient.mMainCharacter.mRebornLevel * 100) >= SALevel)
        {
            SAEffect.gameObject.SetActive(true);
            SAEffect.enabled = true;
        }
    }

    /// <summary>
    /// Each call to start() also forces the server attack mode back to Attack after the delay.
    /// </summary>
    IEnumerator wait()
    {
        yield return new WaitForSeconds(.5f);

        RefreshVIPStatus();
        SetPortrait();
        Global.mInterClient.ChangeAttackMode((int)global::AttackMode.Attack);
        UpdatePower();
        UpdateLevelAndName();
    }

    /// <summary>
    /// Pulses alpha between 120/255 and 180/255 by 0.01 per frame. The timer counts down in
    /// unscaled time by dividing deltaTime by timeScale, and holds while timeScale is 0.
    /// </summary>
    IEnumerator AttackModePromptUpdate()
    {
        // The icon is tinted red for the whole flash; white is restored only when the flash ends.
        AttackMode.color = new Color(1f, 0f, 0f);
        bool alphaUp = false;
        while (AttackModePromptTime > 0)
        {
            if (Time.timeScale > 0)
                AttackModePromptTime -= Time.deltaTime / Time.timeScale;
            float add = alphaUp ? 0.01f : -0.01f;
            AttackMode.alpha += add;
            if (AttackMode.alpha <= 120f / 255f)
            {
                alphaUp = true;
            }
            else if (AttackMode.alpha >= 180f / 255f)
            {
                // The flash ends only at the top of a pulse with less than 0.2 s left, which
                // returns the icon to white at full alpha and lets the loop exit.
                if (AttackModePromptTime < 0.2)
                {
                    AttackModePromptTime = 0;
                    AttackMode.alpha = 1.0f;
                    AttackMode.color = new Color(1f, 1f, 1f);
                }
                else
                {
                    alphaUp = false;
                }
            }
            // If the timer ran out mid-pulse, it is re-armed from the current alpha. For example,
            // alpha 0.6 with deltaTime 0.02 gives (0.4 / 0.05) * 0.02 = 0.16 s, plus 20 * 0.02 =
            // 0.4 s more while alpha is falling.
            if (AttackModePromptTime <= 0 && AttackMode.alpha != 1)
            {
                AttackModePromptTime = (1 - AttackMode.alpha) / 0.05f * Time.deltaTime;
                if (!alphaUp)
                {
                    AttackModePromptTime += 20 * Time.deltaTime;
                }
            }
            // Yields once per frame, so the 0.01 alpha step happens once per frame.
            yield return false;
        }
        yield return false;
    }

    /// <summary>
    /// Handles SHOW_ROLE_PANEL by sliding the panel in.
    /// </summary>
    void OnHideRolePanelTrue(object param)
    {
        SetRolePanelActive(true);
    }

    void OnHideRolePanelFalse(object param)
    {
        SetRolePanelActive(false);
    }
    /// <summary>
    /// True slides RolePanel to local y 530 with overshoot and BuffButton to local x 64. False
    /// moves only RolePanel back to y 0, and BuffButton stays where it is.
    /// </summary>
    void SetRolePanelActive(bool active)
    {
        //创建靠近位置
        if (active)
        {
            iTween.MoveTo(RolePanel, iTween.Hash(
                "position", new Vector3(RolePanel.transform.localPosition.x, 530f, RolePanel.transform.localPosition.z),
                "time", 0.7f,
                "EaseType", iTween.EaseType.easeOutBack,
                "islocal", true
                ));

            iTween.MoveTo(BuffButton, iTween.Hash(
                "position", new Vector3(64f, BuffButton.transform.localPosition.y, BuffButton.transform.localPosition.z),
                "time", 0.5f,
                "EaseType", iTween.EaseType.easeInOutBack,
                "islocal", true
                ));
        }
        //创建远离位置
        else
        {
            iTween.MoveTo(RolePanel, iTween.Hash(
                "position", new Vector3(RolePanel.transform.localPosition.x, 0, RolePanel.transform.localPosition.z),
                "time", 0.4f,
                "EaseType", iTween.EaseType.linear,
                "islocal", true
                ));
        }
    }
    /// <summary>
    /// Chooses the portrait by gender and job. Any other gender value leaves the sprite unchanged.
    /// </summary>
    void SetPortrait()
    {
        int gender = Global.mInterClient.mMainCharacter.mGender;
        int job = Global.mInterClient.mMainCharacter.mJob;

        if (gender == (int)SexType.SexMale)
        {
            Portrait.spriteName = boyJobHeadDic[job];
        }
        else if (gender == (int)SexType.SexFeMale)
        {
            Portrait.spriteName = girlJobHeadDic[job];
        }
    }

    /// <summary>
    /// The button sprite depends only on VIP.VIPTIME being above 0.
    /// </summary>
    void RefreshVIPStatus(object param = null)
    {
        if (Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
        {
            return;
        }

        bool isVip = VIP.VIPTIME > 0;

        VipButtonBg.spriteName = isVip ? "vip_l_me" : "vip_h_me";

    }

    /// <summary>
    /// Hides the tip first, then shows it only for a VIP whose message dictionary has "draw" with
    /// the WEEK bit clear. A non-null param that is not a Dictionary&lt;object, object&gt; throws
    /// on the cast.
    /// </summary>
    void VIPDRAWSTATUS(object param)
    {
        VIPTip.SetActive(false);
        if (param != null && VIP.VIPTIME > 0)
        {
            Dictionary<object, object> dic = (Dictionary<object, object>)param;
            if (dic.ContainsKey("draw"))
            {
                int draw = ((int)dic["draw"]);
                if ((draw & (int)VIPDRAW.WEEK) == 0)
                {
                    VIPTip.SetActive(true);
                }
            }

        }

    }

	public void Portrait_Click()
	{
        DownController.Instance.SwitchButtons();
	}

    public void Vip_Click()
    {	
        FullShieldWindowMsg msg = new FullShieldWindowMsg("VIP福利", null, null);
        AFUIManager.GetInstance().Open("afmenu", msg, null);
    }
    public void ShowModePanel()
    {
        ClickSound();

        // Opens the attack-mode popup that LeftTopOther closes again under the same
        // "othermodelpanel" name.
        AFUIManager.GetInstance().Open("othermodelpanel", this.gameObject, this.transform);
    }

    public void TeamClick()
    {
        ClickSound();

        FullShieldWindowMsg msg = new FullShieldWindowMsg("组队", null, null);
        AFUIManager.GetInstance().Open("afmenu", msg, null);
    }
    public void SmallAssistantClick()
    {
        // While SALevel is still 0 before the fetch finishes, every character passes this check.
        if (Global.mInterClient.mMainCharacter.mLevel + Global.mInterClient.mMainCharacter.mRebornLevel * 100 >= SALevel)
        {
            FullShieldWindowMsg msg = new FullShieldWindowMsg("战斗力分析", null, null, "menu_nolist");
            AFUIManager.GetInstance().Open("afmenu", msg, null);
        }
        else
        {
            Global.Alert(SANotice);
        }
    }

    //检查战斗力分析等级
    IEnumerator CheckLevel()
    {
        // The file is read as "level#notice". For example, "60#text" sets SALevel to 60 and
        // SANotice to "text". A level that does not parse leaves SALevel at 0.
        string url = "http://" + Global.GetBestIP() + "/asset/csby/data/json/Detect/openlevel.txt";
        WWW www = new WWW(url);
        yield return www;
        // On a request error, SALevel and SANotice keep their previous values.
        if (www.error != null)
        {
            Debug.Log(www.error + "\nURL = " + url);
            Global.Alert("服务器异常，请联系管理员!");
        }
        else if (!string.IsNullOrEmpty(www.text))
        {
            string[] msg = www.text.Split('#');
            if (msg.Length > 0)
            {
                int.TryParse(msg[0], out SALevel);
                // Only switches the effect off. UpdateLevelAndName is what switches it on.
                if (SAEffect.enabled && (Global.mInterClient.mMainCharacter.mLevel + Global.mInterClient.mMainCharacter.mRebornLevel * 100) < SALevel)
                {
                    SAEffect.enabled = false;
                    SAEffect.gameObject.SetActive(false);
                }
                if (msg.Length > 1)
                {
                    SANotice = msg[1];
                }
            }
        }
    }

    public void ClickSound()
    {
        Global.OpenCloseSound();
    }
}
