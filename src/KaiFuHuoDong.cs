/*
 * Runs a two-pane activity window driven by server text messages. IconTalk routes each message by
 * its talk id: one kind rebuilds the left column of buttons, others rebuild the right pane, update
 * its top section or mark a reward as claimed. The right pane is one of three layouts: two
 * online-reward slots, three guild-siege reward groups, or a scrolling list of reward rows. Local
 * buttons instead instantiate a client-side panel prefab through LocalButton_Click. Fields such as
 * mTypeState, RightParam, the claim event strings and the button dictionaries carry state between
 * these steps. Claim requests go out through Global.mInterClient.IconTalk, and each confirmation
 * comes back through RefreshDate.
 */
using UnityEngine;
using System.Collections;
using System;
using ZalvaNo;
using System.Collections.Generic;

public class KaiFuHuoDong : CustomBehavior
{
    /// <summary>
    /// Init sets this mode from its parameter: a null parameter or one containing "1开" gives
    /// NewServerActivity, and any other string gives ChargeActivity.
    /// </summary>
    public enum mActivityType
    {
        ChargeActivity = 0,
        NewServerActivity,
    }
    public mActivityType mType = mActivityType.NewServerActivity;
    public int SelectButton = -1;
    public KFTopController mTopController;
    public ChongZhi mChongZhiPanel;
    public ChaoZhiHaoLi mShouChongPanel;
    public SevenDay mLeiChongPanel;
    public LiBaoController mLiBaoPanel;
    public Jihuoma mJiHuoMaPanel;
    public Transform LocalPanelTran;
    public GameObject RightPanel;
    public GameObject ZDLObj;
    public UIPanel DragPanel;
    public UILabel mLeiJiLabel;
    public UILabel mTitle;
    public UILabel OnLineTime1;
    public UILabel OnLineTime2;
    public UILabel OnLineButtonFont1;
    public UILabel OnLineButtonFont2;
    public UITexture RightTopTex;
    public UITexture RightDownTex;
    public UISprite LeftButtonKuang;
    public UISprite RightPanelKuang;
    public UISprite RightLine;
    public UISprite SelectedEffect;
    public UISprite OnLineButtonBG1;
    public UISprite OnLineButtonBG2;
    public ButtonEffect OnLineEffect1;
    public ButtonEffect OnLineEffect2;
    public GameObject ButtonPrefab;
    public GameObject GuildTitle;
    public GameObject OnLineParam;
    public GameObject ItemPrefab;
    public GameObject OnLineYLQ1;
    public GameObject OnLineYLQ2;
    public GameObject DragPrefab;
    public Transform ButtonTran;
    public UIScrollBar mScrollBar;
    public UIScrollBar leftScrollBar;
    public string mTypeState;

    /// <summary>
    /// Non-local left buttons, keyed by their ButtonMSG. When two buttons share a key, the first
    /// one added stays. RefreshDate looks buttons up here by a claimed id rounded down to hundreds.
    /// </summary>
    public Dictionary<string, KaiFuButton> AllButtons = new Dictionary<string, KaiFuButton>();
    /// <summary>
    /// Left buttons whose ButtonName is "Local", keyed by their label text. ShowAssignedPanel
    /// matches OpenAssignedPanel against these keys first.
    /// </summary>
    public Dictionary<string, KaiFuButton> AllLocalButtons = new Dictionary<string, KaiFuButton>();
    /// <summary>
    /// Reward rows built by SetDragDate. ClearParam destroys and empties them before each
    /// right-pane rebuild, and RefreshDate searches them for the row a confirmation belongs to.
    /// </summary>
    public List<KaiFuDragObj> AllDrags = new List<KaiFuDragObj>();

    public UIScrollView rightScrollView;
    public UIGrid mGrid;

    public GameObject hczbPanel;
    public UILabel hczb_guildName;
    public EquipItem hczb_equpItem1;
    public EquipItem hczb_equpItem2;
    public EquipItem hczb_equpItem3;
    public EquipItem hczb_equpItem4;
    public EquipItem hczb_equpItem5;
    public EquipItem hczb_equpItem6;
    public UILabel hczb_lingqu1Lbl;
    public UILabel hczb_lingqu2Lbl;
    public UILabel hczb_lingqu3Lbl;
    public UISprite hczb_linqqu1Btn;
    public UISprite hczb_linqqu2Btn;
    public UISprite hczb_linqqu3Btn;
    public UISprite hczb_yilingqu1;
    public UISprite hczb_yilingqu2;
    public UISprite hczb_yilingqu3;
    public UILabel hczb_num1;
    public UILabel hczb_num2;
    public UILabel hczb_num3;
    public UILabel hczb_num4;
    public UILabel hczb_num5;
    public UILabel hczb_num6;
    public UILabel hczb_title1;
    public UILabel hczb_title2;
    public UILabel hczb_title3;
    public ButtonEffect hczb_Effect1;
    public ButtonEffect hczb_Effect2;
    public ButtonEffect hczb_Effect3;

    /// <summary>
    /// Current frame of the selection animation. SetSelectedEffect keeps it in the range 1 to 4.
    /// </summary>
    private int SelectedState = 1;
    private string OnLineButtonMSG2 = string.Empty;
    private string LocalPanelName = string.Empty;
    /// <summary>
    /// Middle comma field of the latest right-pane message, holding ';'-separated reward groups. It
    /// is reset to empty at the start of every SetRightPanel call.
    /// </summary>
    public string RightParam = string.Empty;

    /// <summary>
    /// Event string and message id of the two online claim buttons. SetOnLineDate sets them and
    /// ClearParam empties them. RefreshDate compares confirmations against them, and
    /// OnLineLingQu1/2 send them back to the server.
    /// </summary>
    private string OnLineButton1;
    private string OnLineButton2;
    private string OnLineButtonMSG1;

    /// <summary>
    /// Claim ids and event strings for the three guild-siege groups, parsed by SetHczbData. They
    /// are sent by the Hczb and QuanMin click handlers and matched in RefreshDate. Until
    /// SetHczbData runs, the strings are null and the ids are 0.
    /// </summary>
    private int huizhangbtnId;
    private int chengyuanbtnId;
    private int quanminbtnId;
    private string huizhangBtnPreStr;
    private string chengyuanBtnPreStr;
    private string quanminbtnPreStr;
    /// <summary>
    /// Label text of a button to open automatically after the left column is built. In the charge
    /// mode Init fills it with the whole parameter string.
    /// </summary>
    public string OpenAssignedPanel = string.Empty;

    /// <summary>
    /// Button message taken from the "1开" form of the Init parameter. SendIconTalk clicks the
    /// button with this ButtonMSG.
    /// </summary>
    private string NumMsg;

    UIMsgReceive _uiMsgRec;

    public static bool isPlayerCheckSYDLB = false;
    public static bool isPlayerCheckZJDLB = false;

    public static Dictionary<int, int> KaiFuLocalTipMap = new Dictionary<int, int>();

    /// <summary>
    /// Chooses the activity mode and sends the request for the left-column data. In every branch
    /// the request uses talk id "100", so the reply arrives through IconTalk at GetButtonParam.
    /// </summary>
    public override void Init(object param)
    {
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        // The parameter must be a string or null. Any other type throws here, before the null
        // check runs.
        string NumType = (string)param;
        if (param == null)
        {
            mType = mActivityType.NewServerActivity;
            Global.mInterClient.IconTalk("sservergift", string.Empty, "100");
        }
        else
        {
            // For example, "1开500" splits on '开' into "1" and "500", so NumMsg becomes "500". Text
            // is required after the split character, or two[1] throws.
            if (NumType.Contains("1开"))
            {
                String[] two = NumType.Split(new[] { '开' }, StringSplitOptions.RemoveEmptyEntries);
                mType = mActivityType.NewServerActivity;
                Global.mInterClient.IconTalk("sservergift", string.Empty, "100");
                NumMsg = two[1];
                // The delay gives the button list from the "sservergift" reply time to arrive. If
                // AllButtons is still empty after 0.26 s, SendIconTalk clicks nothing.
                Invoke("SendIconTalk", 0.26f);
            }
            else
            {
                // Charge mode sends the "czxg" request and keeps the parameter so that
                // ShowAssignedPanel can open the matching button.
                mType = mActivityType.ChargeActivity;
                Global.mInterClient.IconTalk("czxg", string.Empty, "100");

                string s = (string)param;
                if (!string.IsNullOrEmpty(s))
                {
                    OpenAssignedPanel = s;
                }
            }
        }
    }

    /// <summary>
    /// Because AllButtons is keyed by ButtonMSG, at most one button matches NumMsg, so at most one
    /// click happens.
    /// </summary>
    private void SendIconTalk()
    {
        foreach (KaiFuButton button in AllButtons.Values)
        {
            if (button.ButtonMSG == NumMsg)
            {
                button.Button_Click();
            }
        }
    }

    /// <summary>
    /// IconTalk messages are handled only while this object is enabled. OnDisable removes the
    /// listener and also stops the selection animation started in Selected_Click.
    /// </summary>
    void OnEnable()
    {
        MsgDispatch.AddListener((int)MsgID.MsgID_IconTalk, new Action<object>(IconTalk));
    }
    void OnDisable()
    {
        MsgDispatch.RemoveListener((int)MsgID.MsgID_IconTalk, new Action<object>(IconTalk));
        CancelInvoke("SetSelectedEffect");
    }

    /// <summary>
    /// Hides the frame, the divider, the guild title, the online slots, the selection effect and
    /// both right-side containers until server data fills them.
    /// </summary>
    void Awake()
    {
        LeftButtonKuang.gameObject.SetActive(false);
        RightLine.gameObject.SetActive(false);
        GuildTitle.SetActive(false);
        OnLineParam.SetActive(false);
        SelectedEffect.gameObject.SetActive(false);

        LocalPanelTran.gameObject.SetActive(false);
        RightPanel.SetActive(false);
    }

    void Start()
    {
        // Fixed bar sizes for the right and left scroll bars; Velvovan_IsChange is set together
        // with each size.
        mScrollBar.barSize = 0.1371428f;
        mScrollBar.Velvovan_IsChange = true;
        leftScrollBar.barSize = 0.080268f;
        leftScrollBar.Velvovan_IsChange = true;
    }

    /// <summary>
    /// Advances the selection animation one frame: 1→2→3→4→1, giving sprite names "0001" to "0004".
    /// Selected_Click repeats this every 0.2 s.
    /// </summary>
    void SetSelectedEffect()
    {
        SelectedState++;
        if (SelectedState > 4)
        {
            SelectedState = 1;
        }
        SelectedEffect.spriteName = "000" + SelectedState.ToString();
    }

    /// <summary>
    /// Routes a server message by its talk id: 100 rebuilds the left buttons, 1 confirms a claim,
    /// any other id ending in 1 (such as 11 or 21) feeds the top controller, and every other id
    /// rebuilds the right pane. The id 1 also ends in 1, so its own check must come before the
    /// modulo test.
    /// </summary>
    void IconTalk(object param)
    {
        Dictionary<object, object> objs = (Dictionary<object, object>)param;
        // Only windows 66 and 74 are handled. The dictionary must hold int values under "windowid"
        // and "talkid" and a string under "msg", or the casts throw.
        if ((int)(objs["windowid"]) == 66 || (int)(objs["windowid"]) == 74)
        {
            int talkid = (int)(objs["talkid"]);
            if (talkid == 100)
            {
                GetButtonParam((string)objs["msg"]);
            }
            else if (talkid == 1)
            {
                RefreshDate((string)objs["msg"]);
            }
            else if (talkid % 10 == 1)
            {
                // The top controller receives the mTypeState set by the most recent right-pane
                // message, so its data is interpreted against whichever layout is currently shown.
                GetTopDate((string)objs["msg"]);
            }
            else
            {
                SetRightPanel((string)objs["msg"]);
            }
        }
    }

    void GetTopDate(string msg)
    {
        msg = msg.Split('?')[0];
        mTopController.SetParam(mTypeState, msg);
    }

    /// <summary>
    /// Waits one frame and then checks whether the item description is cached. If it is missing, it
    /// requests the description and starts a fresh copy of itself after 0.5 s, repeating with no
    /// retry limit until the entry exists. Then it fills the slot with SetEquipInfo.
    /// </summary>
    IEnumerator Hczb_LoadIcon(EquipItem equipItem, int id)
    {
        yield return null;
        if (!Global.mInterClient.mItemDesp2.ContainsKey(id))
        {
            Global.mInterClient.GetItemDesp(id);
            yield return new WaitForSeconds(.5f);
            StartCoroutine(Hczb_LoadIcon(equipItem, id));
            yield break;
        }
        equipItem.SetEquipInfo(id);
    }

    /// <summary>
    /// Builds the left column from "title#button#button...?". Text before '#' becomes the title,
    /// and each non-empty later field becomes one button. If the message has no '?' or '#', the old
    /// buttons are still cleared, no new ones are made, and the frame is shown again.
    /// </summary>
    public void GetButtonParam(string msg)
    {
        LeftButtonKuang.gameObject.SetActive(false);

        #region Clear
        // Clearing first drops stale dictionary entries and destroys the old button objects, so
        // nothing refers to buttons from an earlier message.
        ClearButtons();
        #endregion

        if (msg.Contains("?"))
        {
            msg = msg.Split('?')[0];
            if (msg.Contains("#"))
            {
                string[] s = msg.Split('#');
                mTitle.text = s[0];
                if (s.Length > 1)
                {
                    int btnStep = 0;
                    for (int i = 1; i < s.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(s[i]))
                        {
                            // btnStep records the index of the last non-empty field, not the
                            // number of buttons. For "T#a##b" it ends at 3 even though only two
                            // buttons are created.
                            btnStep = i;
                            GameObject newButton = Instantiate(ButtonPrefab) as GameObject;
                            newButton.name = i.ToString() + "_Button";
                            newButton.transform.parent = ButtonTran;
                            newButton.transform.localScale = new Vector3(1, 1, 1);
                            // Buttons stack downward in 82-unit steps from y = 246. Button 1 sits
                            // at 246 and button 3 at 246 − 2·82 = 82. Skipped empty fields leave
                            // gaps.
                            newButton.transform.localPosition = new Vector3(0, 246 - (i - 1) * 82);
                            KaiFuButton kaifuButton = newButton.GetComponent<KaiFuButton>();
                            kaifuButton.mTarget = this;
                            kaifuButton.SetButton(i, s[i]);

                            // Local buttons are keyed by their label text, and server buttons by
                            // ButtonMSG. A button with an empty key is created but left out of
                            // both dictionaries.
                            if (kaifuButton.ButtonName != "Local")
                            {
                                if (!string.IsNullOrEmpty(kaifuButton.ButtonMSG))
                                {
                                    if (!AllButtons.ContainsKey(kaifuButton.ButtonMSG))
                                    {
                                        AllButtons.Add(kaifuButton.ButtonMSG, kaifuButton);
                                    }
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(kaifuButton.ButtonFont.text) && !AllLocalButtons.ContainsKey(kaifuButton.ButtonFont.text))
                                {
                                    AllLocalButtons.Add(kaifuButton.ButtonFont.text, kaifuButton);
                                }
                            }
                        }
                    }
                    UIScrollView leftScroll = ButtonTran.GetComponent<UIScrollView>();
                    // Scrolling turns on only when the last button index is 8 or more. Below that,
                    // both the scroll bar and the scroll view are disabled.
                    if (btnStep >= 8)
                    {
                        leftScrollBar.gameObject.SetActive(true);
                        leftScroll.enabled = true;
                    }
                    else
                    {
                        leftScrollBar.gameObject.SetActive(false);
                        leftScroll.enabled = false;
                    }
                }
            }
        }
        LeftButtonKuang.gameObject.SetActive(true);
        // The short delay lets the new buttons finish setting up before ShowAssignedPanel clicks
        // one.
        Invoke("ShowAssignedPanel", 0.01f);
    }

    /// <summary>
    /// Opens a button automatically. With no assigned name, it clicks the first key the dictionary
    /// enumerates. Otherwise it checks local buttons by key, then server buttons by label text, and
    /// clicks the first match. If nothing matches, nothing opens.
    /// </summary>
    private void ShowAssignedPanel()
    {
        if (string.IsNullOrEmpty(OpenAssignedPanel))
        {
            foreach (string s in AllButtons.Keys)
            {
                AllButtons[s].Button_Click();
                break;
            }
        }
        else
        {
            foreach (string key in AllLocalButtons.Keys)
            {
                if (key == OpenAssignedPanel)
                {
                    AllLocalButtons[key].Button_Click();
                    return;
                }
            }
            foreach (string s in AllButtons.Keys)
            {
                if (AllButtons[s].ButtonFont.text == OpenAssignedPanel)
                {
                    AllButtons[s].Button_Click();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Replaces the right side with a local panel. The server-driven right pane is hidden, old
    /// local panels are destroyed, and the new panel is built after a delay.
    /// </summary>
    public void LocalButton_Click(string button)
    {
        LocalPanelName = button;
        RightPanel.SetActive(false);
        foreach (Transform t in LocalPanelTran)
        {
            Destroy(t.gameObject);
        }
        LocalPanelTran.gameObject.SetActive(true);
        // Cancelling before the new Invoke restarts the 0.25 s wait, so a quick series of clicks
        // builds only the panel for the last name clicked.
        CancelInvoke("InvokeShowLocalPanel");
        Invoke("InvokeShowLocalPanel", 0.25f);
    }

    /// <summary>
    /// Instantiates the prefab chosen by LocalPanelName and places it at the origin of
    /// LocalPanelTran. The name is cleared afterwards.
    /// </summary>
    void InvokeShowLocalPanel()
    {
        GameObject panel = null;
        // Several names share mLiBaoPanel. Those names tell the copies apart only through the
        // request built below.
        switch (LocalPanelName)
        {
            case "充值": panel = (GameObject)Instantiate(mChongZhiPanel.gameObject); break;
            case "首充礼包": panel = (GameObject)Instantiate(mShouChongPanel.gameObject); break;
            case "累充豪礼": panel = (GameObject)Instantiate(mLeiChongPanel.gameObject); break;
            case "充值送神戒": panel = (GameObject)Instantiate(mLiBaoPanel.gameObject); break;
            case "神翼大礼包":
                // These two cases also tell LocalTipManager that tips 151 and 152 were tapped
                // before the panel is built.
                LocalTipManager.Instance.OnTappedTip(151);
                panel = (GameObject)Instantiate(mLiBaoPanel.gameObject);
                break;
            case "坐骑大礼包":
                LocalTipManager.Instance.OnTappedTip(152);
                panel = (GameObject)Instantiate(mLiBaoPanel.gameObject);
                break;
            case "宝石大礼包":
            case "勋章大礼包":
            case "元神大礼包":
                panel = (GameObject)Instantiate(mLiBaoPanel.gameObject); break;
            case "激活码": panel = (GameObject)Instantiate(mJiHuoMaPanel.gameObject); break;
            // An unrecognised name falls back to the mChongZhiPanel prefab and logs the name.
            default: panel = (GameObject)Instantiate(mChongZhiPanel.gameObject); Debug.Log(LocalPanelName); break;
        }
        if (panel != null)
        {
            panel.transform.parent = LocalPanelTran;
            panel.transform.localScale = new Vector3(1, 1, 1);
            panel.transform.localPosition = new Vector3(0, 0, 0);

            // A panel that carries a LiBaoController gets a FullShieldWindowMsg built from the
            // panel name, which is why the name must still be set here and is only cleared
            // afterwards.
            LiBaoController libaoC = panel.GetComponent<LiBaoController>();
            if (libaoC != null)
            {
                FullShieldWindowMsg reqMsg = new FullShieldWindowMsg(LocalPanelName);
                libaoC.Requestor(reqMsg);
            }
        }
        LocalPanelName = string.Empty;
    }

    /// <summary>
    /// The child named "0_Kuang" is the frame and is kept.
    /// </summary>
    void ClearButtons()
    {
        // The dictionaries are cleared along with the objects, so later lookups cannot reach
        // destroyed buttons. The "0_Kuang" frame child survives.
        AllButtons.Clear();
        AllLocalButtons.Clear();
        foreach (Transform t in ButtonTran)
        {
            if (t.name != "0_Kuang")
                Destroy(t.gameObject);
        }
    }

    /// <summary>
    /// Applies a fixed position and size to the left frame: 189 by 610 at (-95, 58).
    /// </summary>
    void SetLeftBG()
    {
        LeftButtonKuang.transform.localPosition = new Vector3(-95, 58);
        LeftButtonKuang.width = 189;
        LeftButtonKuang.height = 610;
    }

    /// <summary>
    /// Rebuilds the right pane from "type,param,total$seconds?...". For "leiji_bj,a;b,600$3600?x"
    /// it sets the countdown to 3600, mTypeState to "leiji_bj", RightParam to "a;b" and the total
    /// label to 600. Then it clears the old contents, loads textures and picks a layout by type.
    /// </summary>
    void SetRightPanel(string msg)
    {
        RightParam = string.Empty;
        mTopController.ClearParam();
        // The countdown label goes back under the top controller on every call. It moves to the
        // right panel only when a valid count is parsed below.
        mTopController.mTimeCountLabel.transform.parent.parent = mTopController.transform;
        mLeiJiLabel.transform.parent.gameObject.SetActive(false);
        LocalPanelTran.gameObject.SetActive(false);
        RightPanel.SetActive(true);
        if (msg.Contains("?"))
        {
            msg = msg.Split('?')[0];
            // Everything after the first '$' up to the next '$' is the countdown. Semicolons are
            // stripped from it, so "3600;" becomes "3600".
            if (msg.Contains("$"))
            {
                if (msg.Split('$').Length > 1)
                {
                    string timeparam = msg.Split('$')[1];
                    if (timeparam.Contains(";"))
                    {
                        timeparam = timeparam.Replace(";", string.Empty);
                    }
                    if (!string.IsNullOrEmpty(timeparam))
                    {
                        // If parsing fails, TryParse leaves TimeCount at 0, and the label stays
                        // under the top controller.
                        if (int.TryParse(timeparam, out mTopController.TimeCount))
                        {
                            mTopController.mTimeCountLabel.transform.parent.parent = RightPanel.transform;
                            mTopController.SetTimeCount();
                        }
                    }
                }
                msg = msg.Split('$')[0];
            }
            if (msg.Contains(","))
            {
                // If the message has no comma, mTypeState keeps its previous value and RightParam
                // stays empty.
                mTypeState = msg.Split(',')[0];
                if (msg.Split(',').Length > 1)
                {
                    RightParam = msg.Split(',')[1];
                    if (msg.Split(',').Length > 2)
                    {
                        string str = msg.Split(',')[2];
                        int totalnum = 0;
                        if (!string.IsNullOrEmpty(str))
                        {
                            int.TryParse(str, out totalnum);
                            // In the BT edition the recharge total is divided by 20, using integer
                            // division: 600 shows as 30 and 39 shows as 1.
                            totalnum = Global.IsBTEdition ? totalnum / 20 : totalnum;
                            mLeiJiLabel.text = "已累计充值：" + totalnum + "元";
                            mLeiJiLabel.transform.parent.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }

        // Old online icons and reward rows are destroyed before the new layout is built, and
        // AllDrags is emptied so that SetDragDate starts from zero.
        ClearParam();

        // Resets the right frame and hides the guild-siege panel. Only the "huangcheng_bj" layout
        // turns that panel back on.
        RightPanelKuang.transform.parent.localPosition = new Vector3(-421, 266);
        RightPanelKuang.transform.localPosition = new Vector3(0, 0);
        RightPanelKuang.width = 1042;
        RightPanelKuang.height = 610;
        hczbPanel.SetActive(false);

        RightTopTex.depth = 0;

        // The top banner is loaded from "KaiFuHuoDong/<type>". If it is missing, the miss is only
        // logged and layout continues.
        RightTopTex.mainTexture = Global.TextAssetToTexture("KaiFuHuoDong/" + mTypeState);

        if (RightTopTex.mainTexture == null)
        {
            Global.AFDebug("File Not Found\nAssets/Resources/KaiFuHuoDong/" + mTypeState);
        }

        // The guild-siege layout uses a different bottom background texture from all the other
        // layouts.
        if (mTypeState == "huangcheng_bj")
        {
            RightDownTex.mainTexture=Global.TextAssetToTexture("CommonTex/bj");
        }
        else
        {
            RightDownTex.mainTexture = Global.TextAssetToTexture("CommonTex/huangbj");
        }

        // "zaixian_bj" gives the two online slots, "huangcheng_bj" the guild-siege groups, and any
        // other type a scrolling list of reward rows.
        switch (mTypeState)
        {
            case "zaixian_bj":
                RightTopTex.transform.localPosition = new Vector3(9, -9);
                RightTopTex.gameObject.SetActive(true);
                RightTopTex.width = 1024;
                RightTopTex.height = 236;
                RightLine.gameObject.SetActive(true);
                RightLine.transform.localPosition = new Vector3(0, -245);
                RightLine.width = 1042;
                RightLine.height = 8;
                mScrollBar.gameObject.SetActive(false);
                RightDownTex.transform.localPosition = new Vector3(0, -245);
                RightDownTex.gameObject.SetActive(true);
                RightDownTex.width = 1042;
                RightDownTex.height = 365;
                GuildTitle.SetActive(false);
                DragPanel.gameObject.SetActive(false);
                OnLineParam.SetActive(true);
                // SetOnLineDate reads RightParam, so the comma parsing above must already have
                // run.
                SetOnLineDate();
                if (Global.IsBTEdition)
                {
                    // The BT edition replaces the banner with the one under the "bt/" subfolder.
                    RightTopTex.mainTexture = Global.TextAssetToTexture("KaiFuHuoDong/bt/" + mTypeState);
                }
                break;
            case "huangcheng_bj":
                RightTopTex.transform.localPosition = new Vector3(9, -9);
                RightTopTex.gameObject.SetActive(true);
                RightTopTex.width = 1024;
                RightTopTex.height = 236;
                RightLine.gameObject.SetActive(true);
                RightLine.transform.localPosition = new Vector3(0, -245);
                RightLine.width = 1042;
                RightLine.height = 8;
                mScrollBar.gameObject.SetActive(false);
                RightDownTex.transform.localPosition = new Vector3(0, -245);
                RightDownTex.gameObject.SetActive(true);
                RightDownTex.width = 1042;
                RightDownTex.height = 365;
                GuildTitle.SetActive(false);
                DragPanel.gameObject.SetActive(false);
                OnLineParam.SetActive(false);
                hczbPanel.SetActive(true);
                SetHczbData();
                break;
            default:
                RightTopTex.transform.localPosition = new Vector3(9, -9);
                RightTopTex.gameObject.SetActive(true);
                RightTopTex.width = 1024;
                RightTopTex.height = 236;
                RightLine.gameObject.SetActive(true);
                RightLine.transform.localPosition = new Vector3(0, -245);
                RightLine.width = 1042;
                RightLine.height = 8;
                mScrollBar.gameObject.SetActive(true);
                RightDownTex.transform.localPosition = new Vector3(0, -245);
                RightDownTex.gameObject.SetActive(true);
                RightDownTex.width = 1042;
                RightDownTex.height = 365;
                DragPanel.gameObject.SetActive(true);
                OnLineParam.SetActive(false);
                SetDragDate();

                // No rows means RightParam held no non-empty group. An empty RightParam splits
                // into one empty string, which also gives zero rows.
                if(AllDrags.Count == 0)
                {
                    Global.Alert("所有奖励均已领取！");
                }
                break;
        }

        // The layout is finalised after 0.1 s, once the new rows exist.
        Invoke("RePosition", .1f);
    }

    /// <summary>
    /// The "zhanli_bj" type shows ZDLObj and uses a clip region 300 high at y -362. Every other
    /// type hides ZDLObj and uses a region 340 high at y -337. Afterwards the scroll view is reset
    /// to its start and the grid is re-laid out.
    /// </summary>
    void RePosition()
    {
        if (mTypeState == "zhanli_bj")
        {
            ZDLObj.SetActive(true);
            DragPanel.transform.localPosition = new Vector3(516, -362);
            DragPanel.clipOffset = new Vector2(0, -89);
            DragPanel.baseClipRegion = new Vector4(0, 0, 1024, 300);
        }
        else
        {
            ZDLObj.SetActive(false);
            DragPanel.transform.localPosition = new Vector3(516, -337);
            DragPanel.clipOffset = new Vector2(0,-89);
            DragPanel.baseClipRegion = new Vector4(0, 0, 1024, 340);
        }
        rightScrollView.ResetPosition();
        mGrid.Reposition();
    }

    /// <summary>
    /// Invoked by RefreshDate after it hides a fully claimed row, so the grid closes the gap.
    /// </summary>
    void ReGrid()
    {
        mGrid.Reposition();
    }
    /// <summary>
    /// Sends the claim for the first guild-siege group using the event string and id parsed by
    /// SetHczbData. The confirmation returns through RefreshDate.
    /// </summary>
    public void HczbHuizhangBtnClick()
    {
        Global.mInterClient.IconTalk(huizhangBtnPreStr, string.Empty, huizhangbtnId.ToString());
    }
    public void HczbChengyuanBtnClick()
    {
        Global.mInterClient.IconTalk(chengyuanBtnPreStr, string.Empty, chengyuanbtnId.ToString());
    }
    public void QuanMinBtnClick()
    {
        Global.mInterClient.IconTalk(quanminbtnPreStr, string.Empty, quanminbtnId.ToString());
    }
    /// <summary>
    /// Parses three guild-siege reward groups split by ';'. Each group is "id x num[_id x
    /// num]#title_event_id_state", and the first group's title part holds "guildName@title".
    /// Missing fields throw, except the second item of groups 2 and 3, which falls back to -1 and
    /// leaves its slot hidden.
    /// </summary>
    void SetHczbData()
    {
        // An empty RightParam clears only the guild name. The item slots and buttons keep whatever
        // they showed before.
        if (string.IsNullOrEmpty(RightParam))
        {
            hczb_guildName.text = string.Empty;
            return;
        }
        // For example,
        // "101x2_102x1#Guild@T1_ev_5001_E;201x3#T2_ev_5002_D;301x1_302x5#T3_ev_5003_O" gives id1
        // 101 and num1 2. The second item gives id2 102 and num2 1, and the pair moves to x 120
        // and 240.
        string[] strs1 = RightParam.Split(';')[0].Split('#')[0].Split('_');
        int id1 = Convert.ToInt32(strs1[0].Split('x')[0]);
        int num1 = Convert.ToInt32(strs1[0].Split('x')[1]);
        int id2 = 0;
        int num2 = 0;
        int num4 = 0;
        if (strs1.Length > 1)
        {
            id2 = Convert.ToInt32(strs1[1].Split('x')[0]);
            num2 = Convert.ToInt32(strs1[1].Split('x')[1]);

            hczb_equpItem2.gameObject.SetActive(true);
            hczb_equpItem1.transform.localPosition = new Vector3(120, -432);
            hczb_equpItem2.transform.localPosition = new Vector3(240, -432);

            hczb_num1.transform.localPosition = new Vector3(108, -460);
            hczb_num2.transform.localPosition = new Vector3(228, -460);
        }
        else
        {
            hczb_equpItem2.gameObject.SetActive(false);
            // -1 marks the missing second item. Because id2 ≤ 0, the later blocks skip its icon
            // and blank its count.
            id2 = -1;
        }
        // From "Guild@T1_ev_5001_E", the guild name is "Guild". The part after '@' splits on '_'
        // into the title, the event "ev", the id 5001 and the state "E".
        string[] s1 = RightParam.Split(';')[0].Split('#')[1].Split('@');
        string guildName = s1[0];
        string[] strs = s1[1].Split('_');
        huizhangBtnPreStr = strs[1];
        huizhangbtnId = Convert.ToInt32(strs[2]);
        string state1 = strs[3];
        // Groups 2 and 3 must each have a first item. In the example these are 201x3 and 301x1.
        int id3 = Convert.ToInt32(RightParam.Split(';')[1].Split('#')[0].Split('_')[0].Split('x')[0]);
        int num3 = Convert.ToInt32(RightParam.Split(';')[1].Split('#')[0].Split('_')[0].Split('x')[1]);
        int id4 = Convert.ToInt32(RightParam.Split(';')[2].Split('#')[0].Split('_')[0].Split('x')[0]);
        int num5 = Convert.ToInt32(RightParam.Split(';')[2].Split('#')[0].Split('_')[0].Split('x')[1]);

        int id5 = 0;
        // In the example, group 2 has no second item, so the index [1] throws inside the try and
        // id5 becomes -1. That hides slot 4 below.
        try
        {
            // id5 is the item id of the second item in the second group, shown
            // in slot 4 with its count num4.
            id5 = Convert.ToInt32(RightParam.Split(';')[1].Split('#')[0].Split('_')[1].Split('x')[0]);
            num4 = Convert.ToInt32(RightParam.Split(';')[1].Split('#')[0].Split('_')[1].Split('x')[1]);
        }
        catch
        {
            id5 = -1;
        }

        int id6 = 0;
        int num7 = 0;
        // Group 3's second item gives id6 302 and num7 5. If it is absent, id6 becomes -1 and slot
        // 6 is hidden.
        try
        {
            id6 = Convert.ToInt32(RightParam.Split(';')[2].Split('#')[0].Split('_')[1].Split('x')[0]);
            num7 = Convert.ToInt32(RightParam.Split(';')[2].Split('#')[0].Split('_')[1].Split('x')[1]);
        }
        catch
        {
            id6 = -1;
        }

        
        // The claim event and id of groups 2 and 3 come from fields 1 and 2 after their '#', and
        // their states from field 3. In the example these are "ev" with 5002 "D", and "ev" with
        // 5003 "O".
        chengyuanBtnPreStr = RightParam.Split(';')[1].Split('#')[1].Split('_')[1];
        chengyuanbtnId = Convert.ToInt32(RightParam.Split(';')[1].Split('#')[1].Split('_')[2]);
        quanminbtnPreStr = RightParam.Split(';')[2].Split('#')[1].Split('_')[1];
        quanminbtnId = Convert.ToInt32(RightParam.Split(';')[2].Split('#')[1].Split('_')[2]);
        string state2 = RightParam.Split(';')[1].Split('#')[1].Split('_')[3];
        string state3 = RightParam.Split(';')[2].Split('#')[1].Split('_')[3];

        hczb_guildName.text = guildName;
        StartCoroutine(Hczb_LoadIcon(hczb_equpItem1, id1));
        // Only when the first group has two items are slots 4 and 6 switched on and all four slots
        // paired at x 465/585 and 810/930. Later checks can still hide slots 4 and 6, so the order
        // of these blocks matters.
        if (id2 > 0)
        {
            StartCoroutine(Hczb_LoadIcon(hczb_equpItem2, id2));

            hczb_equpItem4.gameObject.SetActive(true);
            hczb_equpItem3.transform.localPosition = new Vector3(465, -432);
            hczb_equpItem4.transform.localPosition = new Vector3(585, -432);

            hczb_num3.transform.localPosition = new Vector3(453, -460);
            hczb_num4.transform.localPosition = new Vector3(573, -460);

            hczb_equpItem6.gameObject.SetActive(true);
            hczb_equpItem5.transform.localPosition = new Vector3(810, -432);
            hczb_equpItem6.transform.localPosition = new Vector3(930, -432);

            hczb_num5.transform.localPosition = new Vector3(798, -460);
            hczb_num6.transform.localPosition = new Vector3(918, -460);
        }
        StartCoroutine(Hczb_LoadIcon(hczb_equpItem3, id3));
        StartCoroutine(Hczb_LoadIcon(hczb_equpItem5, id4));

        // Title 1 is the text after '@' in the first field: "Guild@T1" gives "T1". Titles 2 and 3
        // are their groups' first '_' field.
        hczb_title1.text = RightParam.Split(';')[0].Split('#')[1].Split('_')[0].Split('@')[1];
        hczb_title2.text = RightParam.Split(';')[1].Split('#')[1].Split('_')[0];
        hczb_title3.text = RightParam.Split(';')[2].Split('#')[1].Split('_')[0];

        if (id5 > 0)
        {
            StartCoroutine(Hczb_LoadIcon(hczb_equpItem4, id5));
        }
        if (id6 > 0)
        {
            StartCoroutine(Hczb_LoadIcon(hczb_equpItem6, id6));
        }
        // A count of 1 or less shows as a blank label. In the example num5 = 1 blanks slot 5,
        // while num3 = 3 is shown.
        if (num1 > 1)
        {
            hczb_num1.text = num1.ToString();
        }
        else
        {
            hczb_num1.text = string.Empty;
        }
        if (id2 > 0)
        {
            if (num2 > 1)
            {
                hczb_num2.text = num2.ToString();
            }
            else
            {
                hczb_num2.text = string.Empty;
            }
        }
        else
        {
            hczb_num2.text = string.Empty;
        }
        if (num3 > 1)
        {
            hczb_num3.text = num3.ToString();
        }
        else
        {
            hczb_num3.text = string.Empty;
        }
        if (num5 > 1)
        {
            hczb_num5.text = num5.ToString();
        }
        else
        {
            hczb_num5.text = string.Empty;
        }
        // These checks run after the activation at the top of the method, so a missing second item
        // hides its slot even when the first group had two items.
        if (id6 > 0)
        {
            if (num7 > 1)
            {
                hczb_num6.text = num7.ToString();
            }
            else
            {
                hczb_num6.text = string.Empty;
            }
        }
        else
        {
            hczb_equpItem6.gameObject.SetActive(false);
            hczb_num6.text = string.Empty;
        }

        if (id5 <= 0)
        {
            hczb_equpItem4.gameObject.SetActive(false);
            hczb_num4.text = string.Empty;
        }
        else
        {
            hczb_num4.text = num4 > 1 ? num4.ToString() : string.Empty;
        }

        // "E" shows an active claim button with its effect. "D" shows a grey button with no
        // effect. "O" hides the button and shows the claimed marker. Any other state hides all
        // three.
        switch (state1)
        {
            case "E":
                hczb_yilingqu1.gameObject.SetActive(false);
                hczb_lingqu1Lbl.color = Color.white;
                hczb_linqqu1Btn.spriteName = "anniu";
                hczb_linqqu1Btn.gameObject.SetActive(true);
                hczb_Effect1.SetActive(true);
                break;
            case "D":
                hczb_yilingqu1.gameObject.SetActive(false);
                hczb_lingqu1Lbl.color = Color.gray;
                hczb_linqqu1Btn.spriteName = "anniu_hui";
                hczb_linqqu1Btn.gameObject.SetActive(true);
                hczb_Effect1.SetActive(false);
                break;
            case "O":
                hczb_yilingqu1.gameObject.SetActive(true);
                hczb_linqqu1Btn.gameObject.SetActive(false);
                hczb_Effect1.SetActive(false);
                break;
            default:
                hczb_yilingqu1.gameObject.SetActive(false);
                hczb_linqqu1Btn.gameObject.SetActive(false);
                hczb_Effect1.SetActive(false);
                break;
        }
        switch (state2)
        {
            case "E":
                hczb_yilingqu2.gameObject.SetActive(false);
                hczb_lingqu2Lbl.color = Color.white;
                hczb_linqqu2Btn.spriteName = "anniu";
                hczb_linqqu2Btn.gameObject.SetActive(true);
                hczb_Effect2.SetActive(true);
                break;
            case "D":
                hczb_yilingqu2.gameObject.SetActive(false);
                hczb_lingqu2Lbl.color = Color.gray;
                hczb_linqqu2Btn.spriteName = "anniu_hui";
                hczb_linqqu2Btn.gameObject.SetActive(true);
                hczb_Effect2.SetActive(false);
                break;
            case "O":
                hczb_yilingqu2.gameObject.SetActive(true);
                hczb_linqqu2Btn.gameObject.SetActive(false);
                hczb_Effect2.SetActive(false);
                break;
            default:
                hczb_yilingqu2.gameObject.SetActive(false);
                hczb_linqqu2Btn.gameObject.SetActive(false);
                hczb_Effect2.SetActive(false);
                break;
        }
        switch (state3)
        {
            case "E":
                hczb_yilingqu3.gameObject.SetActive(false);
                hczb_lingqu3Lbl.color = Color.white;
                hczb_linqqu3Btn.spriteName = "anniu";
                hczb_linqqu3Btn.gameObject.SetActive(true);
                hczb_Effect3.SetActive(true);
                break;
            case "D":
                hczb_yilingqu3.gameObject.SetActive(false);
                hczb_lingqu3Lbl.color = Color.gray;
                hczb_linqqu3Btn.spriteName = "anniu_hui";
                hczb_linqqu3Btn.gameObject.SetActive(true);
                hczb_Effect3.SetActive(false);
                break;
            case "O":
                hczb_yilingqu3.gameObject.SetActive(true);
                hczb_linqqu3Btn.gameObject.SetActive(false);
                hczb_Effect3.SetActive(false);
                break;
            default:
                hczb_yilingqu3.gameObject.SetActive(false);
                hczb_linqqu3Btn.gameObject.SetActive(false);
                hczb_Effect3.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Fills the two online slots from RightParam shaped as "type x num#time_event_msg_state;...".
    /// For "3001x50000#30_olgift_7101_E" it shows time "30", stores "olgift"/"7101" for the claim,
    /// shows a green button and an item of type 3001 with count "5w". At least two ';' groups are
    /// needed, and extra groups are ignored.
    /// </summary>
    void SetOnLineDate()
    {
        if (RightParam.Contains(";"))
        {
            if (RightParam.Split(';').Length > 1)
            {
                string s1 = RightParam.Split(';')[0];
                string s2 = RightParam.Split(';')[1];

                // The time, event, message id and state are the four '_' fields after '#'. A group
                // with fewer fields throws at the first missing index.
                OnLineTime1.text = s1.Split('#')[1].Split('_')[0];
                OnLineTime2.text = s2.Split('#')[1].Split('_')[0];

                OnLineButton1 = s1.Split('#')[1].Split('_')[1];
                OnLineButton2 = s2.Split('#')[1].Split('_')[1];

                OnLineButtonMSG1 = s1.Split('#')[1].Split('_')[2];
                OnLineButtonMSG2 = s2.Split('#')[1].Split('_')[2];

                // Same four-way state display as the guild-siege groups, but using the "lvanniu"
                // and "huianniu" sprites.
                switch (s1.Split('#')[1].Split('_')[3])
                {
                    case "E":
                        OnLineButtonBG1.spriteName = "lvanniu";
                        OnLineButtonBG1.transform.parent.gameObject.SetActive(true);
                        OnLineButtonFont1.color = Color.white;
                        OnLineYLQ1.SetActive(false);
                        OnLineEffect1.SetActive(true);
                        break;
                    case "D":
                        OnLineButtonBG1.spriteName = "huianniu";
                        OnLineButtonBG1.transform.parent.gameObject.SetActive(true);
                        OnLineButtonFont1.color = Color.gray;
                        OnLineYLQ1.SetActive(false);
                        OnLineEffect1.SetActive(false);
                        break;
                    case "O":
                        OnLineButtonBG1.transform.parent.gameObject.SetActive(false);
                        OnLineYLQ1.SetActive(true);
                        OnLineEffect1.SetActive(false);
                        break;
                    default:
                        OnLineButtonBG1.transform.parent.gameObject.SetActive(false);
                        OnLineYLQ1.SetActive(false);
                        OnLineEffect1.SetActive(false);
                        break;
                }
                switch (s2.Split('#')[1].Split('_')[3])
                {
                    case "E":
                        OnLineButtonBG2.spriteName = "lvanniu";
                        OnLineButtonBG2.transform.parent.gameObject.SetActive(true);
                        OnLineButtonFont2.color = Color.white;
                        OnLineYLQ2.SetActive(false);
                        OnLineEffect2.SetActive(true);
                        break;
                    case "D":
                        OnLineButtonBG2.spriteName = "huianniu";
                        OnLineButtonBG2.transform.parent.gameObject.SetActive(true);
                        OnLineButtonFont2.color = Color.gray;
                        OnLineYLQ2.SetActive(false);
                        OnLineEffect2.SetActive(false);
                        break;
                    case "O":
                        OnLineButtonBG2.transform.parent.gameObject.SetActive(false);
                        OnLineYLQ2.SetActive(true);
                        OnLineEffect2.SetActive(false);
                        break;
                    default:
                        OnLineButtonBG2.transform.parent.gameObject.SetActive(false);
                        OnLineYLQ2.SetActive(false);
                        OnLineEffect2.SetActive(false);
                        break;
                }

                // The selection effect gets its atlas here. ClearParam sets it back to null.
                SelectedEffect.atlas = Global.uiMsgReceive.SelectedEffect;
                for (int i = 0; i < 2; i++)
                {
                    GameObject go = (GameObject)Instantiate(ItemPrefab);
                    int type = 0;
                    int num = 0;
                    if (i == 0)
                    {
                        // Underscores are removed before parsing, so a field like "3001x50000_"
                        // still parses. On failure, type or num stays 0.
                        int.TryParse(s1.Split('#')[0].Split('x')[0].Replace("_", string.Empty), out type);
                        int.TryParse(s1.Split('#')[0].Split('x')[1].Replace("_", string.Empty), out num);
                        // Each item icon is parented beside its claimed marker. That is where
                        // ClearParam looks for SevenDayItem children to destroy.
                        go.transform.parent = OnLineYLQ1.transform.parent;
                    }
                    else if (i == 1)
                    {
                        int.TryParse(s2.Split('#')[0].Split('x')[0].Replace("_", string.Empty), out type);
                        int.TryParse(s2.Split('#')[0].Split('x')[1].Replace("_", string.Empty), out num);
                        go.transform.parent = OnLineYLQ2.transform.parent;
                    }
                    go.name = "4_" + type;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    go.transform.localPosition = new Vector3(0, 0, 0);
                    SevenDayItem item = go.GetComponent<SevenDayItem>();
                    item.init(this.gameObject);
                    item.TypeID = type;
                    int m = 0;
                    int n = 0;
                    // Large counts are shortened with truncation. 250000000 gives m = 2, a
                    // remainder of 50000000 and n = 5000, so the label reads "2e5000w". 12345
                    // gives "1w", and 9999 is shown in full.
                    if (num > 99999999)
                    {
                        m = num / 100000000;
                        num -= m * 100000000;
                        n = num / 10000;
                        item.Num.text = m + "e" + n + "w";
                    }
                    else if (num > 9999)
                    {
                        n = num / 10000;
                        item.Num.text = n + "w";
                    }
                    else
                    {
                        item.Num.text = num.ToString();
                    }
                    // The icon texture loads asynchronously. The count label is already set.
                    StartCoroutine(GetItemTexture(item));
                }
            }
        }
    }

    /// <summary>
    /// Creates one reward row per non-empty ';' group of RightParam and hands each row its group
    /// text and the current type.
    /// </summary>
    void SetDragDate()
    {
        string[] s1 = RightParam.Split(';');

        for (int i = 0; i < s1.Length; i++)
        {
            if (!string.IsNullOrEmpty(s1[i]))
            {
                GameObject go = (GameObject)Instantiate(DragPrefab);
                go.transform.parent = DragPanel.transform;
                go.transform.localScale = new Vector3(1, 1, 1);
                // The y offset uses the original group index, so empty groups leave gaps. For
                // "a;;b", the rows start at y 0 and y -260.
                go.transform.localPosition = new Vector3(0, i * (-130));
                KaiFuDragObj obj = go.GetComponent<KaiFuDragObj>();
                AllDrags.Add(obj);
                obj.mType = mTypeState;
                obj.SetData(s1[i], string.Empty);
            }
        }
    }

    /// <summary>
    /// Handles a claim confirmation shaped as "event_msgid[_remaining]?". The first matching target
    /// wins, checked in this order: online slot 1, the three guild-siege groups, online slot 2,
    /// then the reward rows.
    /// </summary>
    void RefreshDate(string msg)
    {
        if (msg.Contains("?"))
        {
            msg = msg.Split('?')[0];
            string s1 = msg.Split('_')[0];
            string s2 = msg.Split('_')[1];
            // The pair must match both the event and the message id of the slot.
            if (s1 == OnLineButton1 && s2 == OnLineButtonMSG1)
            {
                OnLineButtonBG1.transform.parent.gameObject.SetActive(false);
                OnLineYLQ1.SetActive(true);
                OnLineEffect1.SetActive(false);
                int msgid = Convert.ToInt32(s2);
                // The left button to refresh is keyed by the id rounded down to hundreds: 7101 /
                // 100 * 100 = 7100, so AllButtons["7100"] refreshes if present. A non-numeric id
                // throws.
                msgid = msgid / 100 * 100;
                if (AllButtons.ContainsKey(msgid.ToString()))
                {
                    AllButtons[msgid.ToString()].RefreshNum();
                }
            }
            else if (s1 == huizhangBtnPreStr && s2 == huizhangbtnId.ToString())
            {
                hczb_yilingqu1.gameObject.SetActive(true);
                hczb_linqqu1Btn.gameObject.SetActive(false);
                hczb_Effect1.SetActive(false);

                int msgid = Convert.ToInt32(s2);
                msgid = msgid / 100 * 100;
                if (AllButtons.ContainsKey(msgid.ToString()))
                {
                    AllButtons[msgid.ToString()].RefreshNum();
                }
            }
            else if (s1 == chengyuanBtnPreStr && s2 == chengyuanbtnId.ToString())
            {
                hczb_yilingqu2.gameObject.SetActive(true);
                hczb_linqqu2Btn.gameObject.SetActive(false);
                hczb_Effect2.SetActive(false);

                int msgid = Convert.ToInt32(s2);
                msgid = msgid / 100 * 100;
                if (AllButtons.ContainsKey(msgid.ToString()))
                {
                    AllButtons[msgid.ToString()].RefreshNum();
                }
            }
            else if (s1 == quanminbtnPreStr && s2 == quanminbtnId.ToString())
            {
                hczb_yilingqu3.gameObject.SetActive(true);
                hczb_linqqu3Btn.gameObject.SetActive(false);
                hczb_Effect3.SetActive(false);

                int msgid = Convert.ToInt32(s2);
                msgid = msgid / 100 * 100;
                if (AllButtons.ContainsKey(msgid.ToString()))
                {
                    AllButtons[msgid.ToString()].RefreshNum();
                }
            }
            else if (s1 == OnLineButton2 && s2 == OnLineButtonMSG2)
            {
                OnLineButtonBG2.transform.parent.gameObject.SetActive(false);
                OnLineYLQ2.SetActive(true);
                OnLineEffect2.SetActive(false);
                int msgid = Convert.ToInt32(s2);
                msgid = msgid / 100 * 100;
                if (AllButtons.ContainsKey(msgid.ToString()))
                {
                    AllButtons[msgid.ToString()].RefreshNum();
                }
            }
            else
            {
                // Only the first row with both the same ButtonEvent and the same ButtonMSG is
                // updated, and the loop stops there.
                for (int i = 0; i < AllDrags.Count; i++)
                {
                    if (AllDrags[i].ButtonEvent == s1 && AllDrags[i].ButtonMSG == s2)
                    {
                        int num = Convert.ToInt32(s2);
                        num = num / 100 * 100;
                        if (AllButtons.ContainsKey(num.ToString()))
                        {
                            AllButtons[num.ToString()].RefreshNum();
                        }

                        // A remaining count above 0 updates the row's label. Zero or an unparsable
                        // value greys the row out and hides it. Without a third field the row is
                        // left unchanged.
                        if (msg.Split('_').Length > 2)
                        {
                            int remainNum = 0;
                            int.TryParse(msg.Split('_')[2], out remainNum);
                            if (remainNum > 0)
                            {
                                AllDrags[i].NumLabel.text = remainNum.ToString();
                            }
                            else
                            {
                                AllDrags[i].LQButtonBG.spriteName = "huianniu";
                                AllDrags[i].LQButtonFont.color = Color.gray;
                                AllDrags[i].NumLabel.text = string.Empty;
                                AllDrags[i].NumObj.SetActive(false);
                                AllDrags[i].mEffect.SetActive(false);
                                AllDrags[i].gameObject.SetActive(false);
                                // The grid is re-laid out shortly after the row is hidden so that
                                // the rows below move up.
                                Invoke("ReGrid", .01f);
                            }
                        }
                        break;
                    }
                }
                // The top controller receives every confirmation that reaches this branch,
                // including those that matched no row.
                mTopController.FreshButton(msg);
            }
        }
    }

    /// <summary>
    /// Loads an online item's icon. After the given delay it skips items that are gone. If the
    /// description is not cached yet, it requests it and retries every 0.5 s. Once the description
    /// is cached, it sets up the quality effect and requests the icon file, which LoadDone applies.
    /// </summary>
    IEnumerator GetItemTexture(SevenDayItem Item, float waitCount = 0f)
    {
        yield return new WaitForSeconds(waitCount);
        if (Item != null)
        {
            // The dictionary is locked while it is checked and read, and the lock is released
            // before the retry coroutine resumes.
            lock (Global.mInterClient.mItemDesp2)
            {
                if (!Global.mInterClient.mItemDesp2.ContainsKey(Item.TypeID))
                {
                    Global.mInterClient.GetItemDesp(Item.TypeID);
                    StartCoroutine(GetItemTexture(Item, .5f));
                }
                else
                {
                    Item.ItemEffect.atlas = Global.uiMsgReceive.Res_ItemEffect;
                    Item.ItemEffect.spriteName = string.Empty;
                    Item.OpenEffect = true;
                    Item.StartLoading = true;
                    // Range with int bounds excludes the maximum, so the effect id is 0, 1, 2 or
                    // 3.
                    Item.mEffectID = UnityEngine.Random.Range(0, 4);
                    int quality = Global.mInterClient.mItemDesp2[Item.TypeID].mQuality;

                    Item.EffectColor = EquipUtil.GetEffectColor(quality);
                    // A quality with no effect colour turns the effect off, though the atlas and
                    // loading flags above stay set.
                    if (Item.EffectColor.Equals(string.Empty))
                    {
                        Item.OpenEffect = false;
                    }
                    string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Item.TypeID].mIconID);

                    // The icon path is built from the converted icon id of the item description.
                    string url = "data/i/" + IconID + ".png";
                    Global.netload.LoadData(url, LoadDone, Item, false);
                }
            }
        }
    }

    /// <summary>
    /// Callback for the icon download: converts the bytes to a texture and puts it on the
    /// SevenDayItem passed as the load parameter. A null byte array, a failed conversion or a
    /// missing item leaves the icon blank.
    /// </summary>
    private void LoadDone(object retValue, object param)
    {
        byte[] bytes = (byte[])retValue;
        if (bytes != null)
        {
            Texture2D texture = Global.byte2texture(bytes);
            if (texture != null)
            {
                if (param != null)
                {
                    SevenDayItem item = (SevenDayItem)param;
                    if (item != null)
                    {
                        item.ItemTex.mainTexture = texture;
                    }
                }
                texture = null;
            }
            bytes = null;
        }
    }

    /// <summary>
    /// Items with TypeID 0 are ignored. Otherwise it opens the item tip and moves the selection
    /// effect onto the clicked item, matching its parent, scale and position.
    /// </summary>
    void Selected_Click(GameObject obj)
    {
        SevenDayItem Item = obj.GetComponent<SevenDayItem>();
        if (Item != null && Item.TypeID != 0)
        {
            ItemTipPanel.Instance.Init(null, Item.TypeID, string.Empty, true, true, -1);

            ItemTipPanel.Instance.mTargetTip = SelectedEffect.gameObject;
            SelectedEffect.gameObject.transform.parent = obj.transform.parent;
            SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
            SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
            // Turning the effect off and on again restarts it when it is moved from one item to
            // another.
            SelectedEffect.gameObject.SetActive(false);
            SelectedEffect.gameObject.SetActive(true);
            CancelInvoke("SetSelectedEffect");
            // Cancelling first keeps only one repeating timer, however many items are clicked.
            InvokeRepeating("SetSelectedEffect", 0f, 0.2f);
        }
    }

    /// <summary>
    /// Sends the claim for online slot 1 using the event and message id stored by SetOnLineDate.
    /// Both are empty after ClearParam.
    /// </summary>
    public void OnLineLingQu1()
    {
        Global.mInterClient.IconTalk(OnLineButton1, string.Empty, OnLineButtonMSG1);
    }
    public void OnLineLingQu2()
    {
        Global.mInterClient.IconTalk(OnLineButton2, string.Empty, OnLineButtonMSG2);
    }

    /// <summary>
    /// Resets the online slots and destroys all reward rows and the online item icons created in
    /// SetOnLineDate.
    /// </summary>
    private void ClearParam()
    {
        // Clears the online slots, including the claim strings that RefreshDate matches against,
        // so confirmations after a layout change cannot hit stale slots.
        OnLineTime1.text = OnLineTime2.text = string.Empty;

        SelectedEffect.atlas = null;

        OnLineYLQ1.SetActive(false);
        OnLineYLQ2.SetActive(false);
        OnLineButtonBG1.transform.parent.gameObject.SetActive(false);
        OnLineButtonBG2.transform.parent.gameObject.SetActive(false);
        OnLineButtonMSG1 = OnLineButton1 = OnLineButton2 = OnLineButtonMSG2 = string.Empty;
        // Only children that carry a SevenDayItem are destroyed, so the claim markers and buttons
        // that share these parents survive.
        foreach (Transform slot in new[] { OnLineYLQ1.transform.parent, OnLineYLQ2.transform.parent })
        {
            foreach (Transform t in slot)
            {
                if (t.GetComponent<SevenDayItem>() != null)
                    Destroy(t.gameObject);
            }
        }

        // Objects are destroyed through the list and the list is then emptied at once, so AllDrags
        // never refers to destroyed rows.
        int length = AllDrags.Count;
        for (int i = 0; i < length; i++)
        {
            Destroy(AllDrags[i].gameObject);
        }
        AllDrags.Clear();
        // The right scroll bar returns to its start for the next layout.
        mScrollBar.value = 0;
    }

    /// <summary>
    /// Delegates to Global.OpenCloseSound.
    /// </summary>
    public void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
