/*
 * Runs the chat window. It picks a send channel, checks and sends typed text through
 * Global.mInterClient, and echoes each result into the shared ChatMessage history and the
 * ChatScrollPanel. Traffic in both directions passes through MsgDispatch: OnEnable registers
 * handlers for per-channel results, item tips, name menus and panel messages, and OnDisable
 * removes the same set. Every channel result also starts SendPHP, which posts a signed form to
 * chat.php. Two values are kept apart: curShowingPage is the display filter and currentSelectPage
 * is the send channel, and Global.lastChatType carries the send channel from one opening to the
 * next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System;
using System.Text;
using ZalvaNo;
using InterMsg;
/// <summary>
/// 聊天界面
/// </summary>
public class Chat: CustomBehavior, ChatEventHandler
{
    /// <summary>
    /// Font size handed to every ChatText that AddChatMessage creates.
    /// </summary>
    private int fontSize = 24;//聊天频道中的文字大小
    public GameObject mFacePanel;//表情网格
    /// <summary>
    /// Cap checked by AddChatMessage with &lt;=. Insertion still succeeds when messObj holds 32
    /// entries, so the list can reach 33 before further top insertions are discarded.
    /// </summary>
    private int maxMessageCount = 32;//最大记录条数
    /// <summary>
    /// Send channel, holding a ChatEventHandler.CHANEL_TYPE value. It stays -1 until
    /// SelectTalkChanel or a button sets it, and Start treats -1 as the all page.
    /// </summary>
    private int currentSelectPage = -1;//当前选择的聊天频道
    public GameObject HighSpeedPref;//快捷用语Obj
    public GameObject Panel;//changePref的父对象
    /// <summary>
    /// Position taken from a ##number,text## tag in the outgoing text. int.MaxValue means no
    /// position. SendMesButtonClick resets it before each send, and it is passed with every chat
    /// request.
    /// </summary>
    private volatile int NewShowItemPos = int.MaxValue;//物品显示时，与NPC的相对位置
    public GameObject changePref;//chatpref
    public UILabel SelectButtonFont;//玩家点击的频道按钮

    /// <summary>
    /// Current private target. SendMesButtonClick requires private input to begin with a slash
    /// followed by this name.
    /// </summary>
    private string TargetName = string.Empty;//targetname
    public UILabel Warning;//消息提示
    public UIInput input;//inputfield
    /// <summary>
    /// Hint put into Warning when a send is attempted with no text and no position link.
    /// </summary>
    private string warn = "请输入任意文字！！";

    /// <summary>
    /// Channel prefixes. AddChatMessage indexes this array directly by channel type value, so every
    /// type stored in AllMessageType must be 0 to 6 and the order must follow the enum.
    /// </summary>
    public static string[] ChanelStr =
        new string[7] { "[私聊]", "[普通]", "[队伍]", "[公会]", "[世界]", "[传音]", "[系统]" };
    /// <summary>
    /// NGUI color tags with the same indexing as ChanelStr. AddChatMessage closes each one with
    /// [-].
    /// </summary>
    public static string[] colorStr =
        new string[7] { "[8144fc]", "[ffffff]", "[00aeff]", "[15fa04]", "[fa6104]", "[fa6104]", "[fa0404]" };

    public UIScrollBar FaceScroll;
    public UIPanel uiMessagePanel;
    public GameObject btnTopAll;
    public GameObject btnTopCommon;//普通聊天标签
    public GameObject btnTopGuild;
    public GameObject btnTopPrivate;
    public GameObject btnTopTeam;
    public GameObject btnTopWorld;
    public GameObject btnTopSystem;

    /// <summary>
    /// Live ChatText entries built by AddChatMessage; top insertions go to index 0.
    /// CloseButton_Click destroys every entry and empties the list.
    /// </summary>
    private List<MessObj> messObj = new List<MessObj>();//记录实时的聊天信息
    public ChatScrollPanel chatScrollPanel;
    public UISprite[] mFaceSprites;//表情图片
    public GameObject[] LowButton;//聊天频道按钮
    /// <summary>
    /// Objects that RefreshLoc stacks. SetScrollViewToBottom reads the last one to decide how far
    /// to scroll.
    /// </summary>
    private List<GameObject> showingObjs = new List<GameObject>(); 
    /// <summary>
    /// Page last rendered by RealFirstShow. The initial -1 forces the first render, and a request
    /// for the same page returns early.
    /// </summary>
    private int curShowingPage = -1;

    /// <summary>
    /// Private prefix (slash, name, space) inserted last time. SelectTalkChanel uses its length to
    /// strip the old prefix before adding a new one.
    /// </summary>
    private string tempTalk = string.Empty;//用作切换对话时用
    /// <summary>
    /// Send channel saved when the All or System page is shown. SendMesButtonClick restores it,
    /// because neither of those pages can be sent to.
    /// </summary>
    private int templastChatType = -1;//临时上次用过的聊天频道

    /// <summary>
    /// Set when ClickName opens the name menu. OnMouseEvent ignores every event while it is false.
    /// </summary>
    private bool isShowItemPanel = false;
    private GameObject ButtonPanelPref;
    private GameObject SHowItemPanel;
    private GameObject HighSpeedPanel;
    private GameObject ButtonPanel;
    /// <summary>
    /// Item panel's ShowPanel component. OnMouseEvent reads its click and close flags, and it is
    /// nulled together with SHowItemPanel.
    /// </summary>
    private ShowPanel sp;
    private UIAtlas faceAtlas;
    private ChatText last;
    /// <summary>
    /// Set by the private-target and item-display paths. Start then keeps that choice instead of
    /// restoring the remembered channel.
    /// </summary>
    private bool inited = false;

    /// <summary>
    /// World throttle state is static, so the repeat count, last text and 20 second gap survive
    /// closing and reopening the window. LastWorldChatIndex counts consecutive identical world
    /// sends.
    /// </summary>
    private static int LastWorldChatIndex = 0;
    private static string LastWorldChatMessage = string.Empty;
    /// <summary>
    /// Starting at -30 lets the first world message pass at once: at Time.time 0 and time scale 1
    /// the gap is 30, which exceeds 20.
    /// </summary>
    private static volatile float LastWorldChatTime = -30f;

    private void OnEnable()
    {
        // Each AddListener here has a matching RemoveListener in OnDisable. Adding a handler
        // without its removal would keep it registered after the window is disabled.
        MsgDispatch.AddListener((int)FIT.GUI.eFAEvents.FAE_BtnEnterChat, OnMouseEvent);//判断鼠标是否按下注册
        //接收消息
        MsgDispatch.AddListener((int)FIT.GUI.eFAEvents.FAE_MsgGotPrivateChat, GetResPrivate);
        MsgDispatch.AddListener((int)FIT.GUI.eFAEvents.FAE_MsgGotGroupChat, GetResGroup);
        MsgDispatch.AddListener((int)FIT.GUI.eFAEvents.FAE_MsgGotGuildChat, GetResGuild);
        MsgDispatch.AddListener((int)FIT.GUI.eFAEvents.FAE_MsgGotWorldChat, GetResWorld);
        MsgDispatch.AddListener((int)FIT.GUI.eFAEvents.FAE_MsgGotHornChat, GetResTrumpet);
        MsgDispatch.AddListener((int)FIT.GUI.eFAEvents.FAE_MsgGotNormalChat, GetResNormal);
        //显示or关闭物品详细，显示or关闭ItemPanel
        MsgDispatch.AddListener((int)FIT.GUI.eFAEvents.FAE_ShowItemDetail, OnShowItemTip);
        MsgDispatch.AddListener((int)FIT.GUI.eFAEvents.FAE_ShowChatButtonPanel, OnShowName);
        //给聊天界面发送消息
        MsgDispatch.AddListener((int)FIT.GUI.eFAEvents.FAE_UiMessageChat, GetMsgFromServer);
        MsgDispatch.AddListener((int)FIT.GUI.eFAEvents.FAE_MenuCallback_AtChatButtonClose, CloseButton_Click);
    }

    private void OnDisable()
    {
        MsgDispatch.RemoveListener((int)FIT.GUI.eFAEvents.FAE_BtnEnterChat, OnMouseEvent);//判断鼠标是否按下注册
        //接收消息
        MsgDispatch.RemoveListener((int)FIT.GUI.eFAEvents.FAE_MsgGotPrivateChat, GetResPrivate);
        MsgDispatch.RemoveListener((int)FIT.GUI.eFAEvents.FAE_MsgGotGroupChat, GetResGroup);
        MsgDispatch.RemoveListener((int)FIT.GUI.eFAEvents.FAE_MsgGotGuildChat, GetResGuild);
        MsgDispatch.RemoveListener((int)FIT.GUI.eFAEvents.FAE_MsgGotWorldChat, GetResWorld);
        MsgDispatch.RemoveListener((int)FIT.GUI.eFAEvents.FAE_MsgGotHornChat, GetResTrumpet);
        MsgDispatch.RemoveListener((int)FIT.GUI.eFAEvents.FAE_MsgGotNormalChat, GetResNormal);
        //显示or关闭物品详细，显示or关闭ItemPanel
        MsgDispatch.RemoveListener((int)FIT.GUI.eFAEvents.FAE_ShowItemDetail, OnShowItemTip);
        MsgDispatch.RemoveListener((int)FIT.GUI.eFAEvents.FAE_ShowChatButtonPanel, OnShowName);
        //给聊天界面发送消息
        MsgDispatch.RemoveListener((int)FIT.GUI.eFAEvents.FAE_UiMessageChat, GetMsgFromServer);
        MsgDispatch.RemoveListener((int)FIT.GUI.eFAEvents.FAE_MenuCallback_AtChatButtonClose, CloseButton_Click);

        // Marks the panel as hidden in the shared ChatMessage. The null check covers a disable
        // that happens before Start has assigned chatMessage.
        if (this.chatMessage != null)
        {
            this.chatMessage.isShowChatPanel = false;
        }
    }
    /// <summary>
    /// Both wrappers cast the dispatcher payload to string, so a sender passing any other type
    /// makes the cast throw.
    /// </summary>
    private void OnShowItemTip(object param)
    {
        ShowItemTip((string)param);
    }
    private void OnShowName(object param)
    {
        ShowName((string)param);
    }

    #region  init
    /// <summary>
    /// Expects a Dictionary&lt;string,string&gt; with a "way" key. The private-chat way selects the
    /// private channel for "name". The display way puts "name" into the input on the world channel.
    /// Any other way does nothing, and a missing "way" key throws.
    /// </summary>
    public override void Init(object param)
    {
        if (param == null) return;

        Dictionary<string, string> dic;
        dic = param as Dictionary<string, string>;

        if (dic["way"] == "私聊")
        {
            string name = dic["name"];
            SelectTalkChanel(false, name);
        }
        else if (dic["way"] == "展示")
        {
            string name = dic["name"];
            ShowItem(name);
        }
    }
    #endregion

    private void Awake()
    {
        // The Recieve component supplies the uid that SendPHP signs and sends. GameObject.Find
        // returns null when no AF_Recieve exists, and the GetComponent call then throws.
        m_Recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
        input.selectAllTextOnFocus = false;

        // chatScrollPanel is initialised here, in Awake, so it is ready before Start renders into
        // it through RealFirstShow.
        chatScrollPanel.Init();

        FaceScroll.Karl_IsChange = true;
        // A barSize of 0.125 makes the face scroll thumb one eighth of its track.
        FaceScroll.barSize = 0.125f;
    }
    void Start()
    {
        // If Init has already picked a private target or an item display, inited is true and that
        // choice stays. Otherwise the channel saved in Global.lastChatType is restored.
        if (!this.inited) //if the panel has not been inited by other function call, make the default init
        {
            SelectTalkChanel(true, string.Empty);
        }
        this._xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();

        // When the atlas loads, it is applied to every face sprite and kept for GetFaceAtlas. When
        // it fails, the sprites keep their previous atlas and GetFaceAtlas returns null.
        UIAtlas ua = Resources.Load("GameController/Prefab/Face/FaceAltas", typeof(UIAtlas)) as UIAtlas;
        this.faceAtlas = ua;
        if (ua != null)
        {
            for (int index = 0; index < this.mFaceSprites.Length; index++)
            {
                this.mFaceSprites[index].atlas = ua;
            }
        }
        isLoading = false;
        // AllRecieveMessage and AllMessageType are parallel lists in the shared ChatMessage.
        // RealFirstShow and GetResMsg always read and grow them together by index.
        chatMessage = Global.uiMsgReceive._ChatMessage;
        chatMessage.isShowChatPanel = true;
        this.Warning.gameObject.SetActive(false);//warnning文件，当玩家没说话或没打字的时候提示文件显示
        // Prefab instantiated by ClickName each time a name is clicked.
        ButtonPanelPref = Resources.Load("GameController/Prefab/Chat/buttonPanel", typeof(GameObject)) as GameObject;
        isShowItemPanel = false;
        this.SetSelectButtonFont();//设置当前选中频道的文字

        isShowChatChanel = false;
        this.input.label.keepCrispWhenShrunk = UILabel.Crispness.Never;

        btnTopAll.GetComponent<UISprite>().spriteName = "zuoan_hong";

        // The first render uses the send channel as its filter, or the all page when none is
        // chosen. Passing true lets an empty channel fall back to the all page.
        this.FirstShow(currentSelectPage == -1 ? (int)ChatEventHandler.CHANEL_TYPE.TO_ALL : currentSelectPage, true);
    }

    void FirstShow(int type, bool IsFistOpen = false)
    {
        this.RealFirstShow(type, IsFistOpen);
    }

    /// <summary>
    /// Filters the shared history by channel type and hands it to chatScrollPanel. For example,
    /// with types [1,3,1] and type 1, realList gets the first and third messages. On the first
    /// opening an empty result shows the all page instead; later an empty channel just shows
    /// nothing.
    /// </summary>
    void RealFirstShow(int type, bool IsFistOpen)
    {
        // curShowingPage is set before ShowAllButton_Click runs below. Because of that order, its
        // FirstShow(TO_ALL) call is not skipped by this early return.
        if (this.curShowingPage == type)
            return;
        this.curShowingPage = type;

        this.UpdateLeftButtonState();
        List<string> realList = new List<string>();
        if (type != (int)ChatEventHandler.CHANEL_TYPE.TO_ALL)
        {
            for (int recIndex = 0; recIndex < this.chatMessage.AllRecieveMessage.Count; recIndex++)
            {
                if (this.chatMessage.AllMessageType[recIndex] == type)
                {
                    realList.Add(this.chatMessage.AllRecieveMessage[recIndex]);
                }
            }

            if (realList.Count > 0)
            {
                this.chatScrollPanel.Show(type, realList.ToArray());
            }
            else
            {
                if (IsFistOpen)
                {
                    this.chatScrollPanel.Show((int)ChatEventHandler.CHANEL_TYPE.TO_ALL, null);
                    // Also highlights the All button and moves the send channel to TO_ALL, saving
                    // the previous channel in templastChatType.
                    this.ShowAllButton_Click();
                }
                else
                {
                    this.chatScrollPanel.Show(type, null);
                }
            }
        }
        else
        {
            // The all page receives both full lists, so each message arrives together with its own
            // type.
            this.chatScrollPanel.ShowAll(this.chatMessage.AllRecieveMessage.ToArray(), this.chatMessage.AllMessageType.ToArray());
        }
    }

    /// <summary>
    /// Sets the channel label from currentSelectPage. The all value, the system value and -1 match
    /// no case, so the previous label stays.
    /// </summary>
    private void SetSelectButtonFont()
    {
        switch (currentSelectPage)
        {
            case (int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE:
                this.SelectButtonFont.text = "私  聊";
                break;
            case (int)ChatEventHandler.CHANEL_TYPE.TO_COMMON:
                this.SelectButtonFont.text = "普  通";
                break;
            case (int)ChatEventHandler.CHANEL_TYPE.TO_GROUP:
                this.SelectButtonFont.text = "队  伍";
                break;
            case (int)ChatEventHandler.CHANEL_TYPE.TO_GUILD:
                this.SelectButtonFont.text = "公  会";
                break;
            case (int)ChatEventHandler.CHANEL_TYPE.TO_WORLD:
                this.SelectButtonFont.text = "世  界";
                break;
            case (int)ChatEventHandler.CHANEL_TYPE.TO_TRUMPET:
                this.SelectButtonFont.text = "传  音";
                break;
        }
    }

    /// <summary>
    /// 选择聊天频道
    /// </summary>
    /// <param name="isNormal"></param>
    /// <param name="name"></param>
    public void SelectTalkChanel(bool isNormal, string Name)
    {
        // The normal path restores Global.lastChatType, which CloseButton_Click and the channel
        // buttons write.
        if (isNormal is true)
        {
            this.currentSelectPage = Global.lastChatType;
        }
        else
        {
            // Choosing the player's own name changes nothing, not even the label.
            if (Name == Global.mInterClient.mMainCharacter.mName)
                return;
            this.TargetName = Name;
            this.currentSelectPage = (int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE;
            string retStr = string.Empty;
            // If the input still contains the previous prefix, that many leading characters are
            // cut before the new prefix goes in. Example: tempTalk "/Bob " with input "/Bob hello"
            // becomes "/Ann hello". Every string contains the empty string, so on the first switch
            // tempTalk is empty and zero characters are cut.
            if (string.IsNullOrEmpty(this.input.value) == false && input.value.Contains(tempTalk))
            {
                int len = tempTalk.Length;
                retStr = input.value.Substring(len);
                input.value = "/" + this.TargetName + " " + retStr;
            }
            else
            {
                // Otherwise the new prefix goes in front of whatever was typed, and the typed text
                // is kept.
                input.value = "/" + this.TargetName + " " + input.value;
            }
            if (!string.IsNullOrEmpty(TargetName))
            {
                // Stores the prefix so the next target switch can strip it.
                tempTalk = "/" + TargetName + " ";
            }
            this.inited = true;
        }
        this.SetSelectButtonFont();
    }


    /// <summary>
    /// 发送物品信息
    /// </summary>
    /// <param name="name"></param>
    private void ShowItem(string name)
    {
        // Puts the item text into the input on the world channel. Nothing is sent until the player
        // presses send.
        this.inited = true;
        this.currentSelectPage = (int)ChatEventHandler.CHANEL_TYPE.TO_WORLD;
        input.value = name;
        this.SetSelectButtonFont();//设置聊天频道显示文字
    }

    /// <summary>
    /// /显示物品详细
    /// </summary>
    /// <param name="text"></param>
    private void ShowItemTip(string text)
    {
        // Runs as a coroutine because TransformItemTip may wait for the item definition to arrive.
        StartCoroutine(TransformItemTip(text));
    }

    private int showItemCount = 0;
    /// <summary>
    /// Closes the item panel or the name menu on mouse events with value 11. showItemCount must
    /// reach 2: the first such event sets it to 1, and the second destroys the panel and resets it
    /// to 0.
    /// </summary>
    private void OnMouseEvent(object param)
    {
        int type = (int)param;
        if (this.isShowItemPanel is true)
        {
            // With an item panel shown, a click that landed on the panel is not counted. The
            // panel's own close flag destroys it at once, without waiting for a count.
            if (this.SHowItemPanel != null && sp != null)//示物品Panel不为空情况下
            {
                if (type == 11 && sp.isClickPanel == false)
                {
                    showItemCount++;
                    if (showItemCount > 1)
                    {
                        showItemCount = 0;
                        if (this.SHowItemPanel != null)
                        {
                            Destroy(SHowItemPanel);
                            this.SHowItemPanel = null;
                            this.sp = null;
                        }
                        this.isShowItemPanel = false;
                        return;
                    }
                }
                if (sp.isClosePanel is true)
                {
                    if (this.SHowItemPanel != null)
                    {
                        if (showItemCount > 0) showItemCount = 0;
                        Destroy(SHowItemPanel);
                        this.SHowItemPanel = null;
                        this.sp = null;
                    }
                    this.isShowItemPanel = false;
                    return;
                }
                // Clears the click flag so the next outside event is counted again.
                if (sp.isClickPanel is true)
                {
                    sp.isClickPanel = false;
                }
            }//显示物品Panel不为空情况下
            else 
            {
                // With only the name menu open, two events with value 11 destroy ButtonPanel and
                // clear isShowItemPanel.
                if (type == 11 )
                {
                    showItemCount++;
                    if (showItemCount > 1)
                    {
                        showItemCount = 0;
                        if (this.ButtonPanel != null)
                        {
                            Destroy(ButtonPanel);
                            this.ButtonPanel = null;
                        }
                        this.isShowItemPanel = false;
                    }

                }
            }
        }
    }
    /// <summary>
    /// Polls flags raised by XmlDataParse: an item link to display and a name to open the menu for.
    /// Each flag is cleared here, so each request runs once.
    /// </summary>
    void Update2()
    {
        if (this.isLoading is false)
        {
            // Once the panel's z rises above -9, isLoading is set first so UnLoading's guard
            // passes. UnLoading then hides JiaZai and clears the flag again.
            if (this.uiMessagePanel.transform.localPosition.z > -9.0f)
            {
                this.isLoading = true;
                this.UnLoading();
            }
        }
        if (this._xmlDataParse != null && this._xmlDataParse.isShowItem is true)
        {
            // A waitCount of 0 skips the one second delay in TransformItemTip.
            StartCoroutine(TransformItemTip(_xmlDataParse.ItemAttr, 0));
            this._xmlDataParse.isShowItem = false;
        }
        if (this._xmlDataParse != null && this._xmlDataParse.isShowName is true)
        {
            this._xmlDataParse.isShowName = false;
            NameStr = _xmlDataParse.NameStr;
            this.ClickName();
        }
    }

    /// <summary>
    /// Scrolls to the newest line by moving clipOffset and the panel position in opposite
    /// directions. Example: if the last object sits at y -400, initHei is -150, clipOffset y
    /// becomes -150 and the panel y becomes 160.
    /// </summary>
    private void SetScrollViewToBottom()
    {
        if (showingObjs.Count > 0)
        {
            float initHei = 250;
            initHei += showingObjs[showingObjs.Count - 1].transform.localPosition.y;//让滚动条到最底端
            this.uiMessagePanel.GetComponent<UIPanel>().clipOffset = new Vector3(0, initHei);
            Vector3 pos = this.uiMessagePanel.transform.localPosition;
            pos.y = 10 - initHei;
            this.uiMessagePanel.transform.localPosition = pos;
        }
    }
    /// <summary>
    /// Static, so any code can write a system notice into the chat without a reference to this
    /// window. GetMsgFromServer expects exactly an int "type" and a string "msg".
    /// </summary>
    public static void AddSystemMsg(string msg)
    {
        Dictionary<string, object> msgsys = new Dictionary<string, object>();
        msgsys["type"] = (int)ChatEventHandler.CHANEL_TYPE.TO_SYSTEM;
        msgsys["msg"] = msg;
        MsgDispatch.SendMsg((int)FIT.GUI.eFAEvents.FAE_UiMessageChat, msgsys, false);
    }
    /// <summary>
    /// Same as AddSystemMsg but with any channel type. GetResMsg uses it to show the local echo.
    /// </summary>
    public static void AddQitaMsg(int type, string msg)
    {
        Dictionary<string, object> msgsys = new Dictionary<string, object>();
        msgsys["type"] = type;
        msgsys["msg"] = msg;
        MsgDispatch.SendMsg((int)FIT.GUI.eFAEvents.FAE_UiMessageChat, msgsys, false);
    }
    /// <summary>
    /// The casts throw if a sender omits a key or uses other value types.
    /// </summary>
    private void GetMsgFromServer(object param)
    {
        Dictionary<string, object> msgsys = (Dictionary<string, object>)param;
        int _type = (int)msgsys["type"];
        string _msg = (string)msgsys["msg"];
       
        this.chatScrollPanel.Add(_type, _msg);
    }

    /// <summary>
    /// Stacks showingObjs from the top down: the first at y 0, each next one lower by its own
    /// RealHeight. Example: heights 30, 50 and 20 place the items at 0, -50 and -70. Then it
    /// refreshes the colliders and scrolls to the bottom.
    /// </summary>
    void RefreshLoc()
    {
        for (int i = 0; i < showingObjs.Count; i++)
        {
            GameObject go = showingObjs[i];
            ChatText ct = go.GetComponent<ChatText>();
            if (i == 0)
            {
                go.transform.localPosition = new Vector3(-531, 0, 0);
            }
            else
            {
                go.transform.localPosition = new Vector3(-531, showingObjs[i - 1].transform.localPosition.y - ct.RealHeight(), 0);
            }
            go.SetActive(true);
            ct.UpdateCollider2();
        }

        SetScrollViewToBottom();
    }

    private string NameStr;
    /// <summary>
    /// Entry for FAE_ShowChatButtonPanel. It stores the name because the menu handlers read NameStr
    /// after the menu opens.
    /// </summary>
    private void ShowName(string name)
    {
        this.NameStr = name;
        this.ClickName();
    }
    
    //添加选择菜单
    private void ClickName()
    {
        if (this.NameStr == Global.mInterClient.mMainCharacter.mName)
        {
            Global.Alert("无法对自己进行操作！");
            return;
        }
        if (this.ButtonPanel != null)
        {
            Destroy(ButtonPanel);
            this.ButtonPanel = null;
        }
        if (this.SHowItemPanel != null)
        {
            Destroy(SHowItemPanel);
            this.SHowItemPanel = null;
            this.sp = null;
            showItemCount = 0;
        }
        ButtonPanel = (GameObject)Instantiate(ButtonPanelPref);
        ButtonPanel.transform.parent = this.gameObject.transform;
        // The world position is set and then replaced by a fixed local position. The final place
        // is therefore (372,-114) unless the clamp below lowers it.
        ButtonPanel.transform.position = ShowItemPos;
        ButtonPanel.transform.localPosition = new Vector3(372, -114, 0);

        // Keeps the menu at least 40 units below the local y of Global.mRTAnchor.
        if (this.ButtonPanel.transform.localPosition.y > (Global.mRTAnchor.transform.localPosition.y - 40.0f))
        {
            this.ButtonPanel.transform.localPosition =
                new Vector3(this.ButtonPanel.transform.localPosition.x, Global.mRTAnchor.transform.localPosition.y - 40.0f, this.ButtonPanel.transform.localPosition.z);
        }

        ButtonPanel.transform.localScale = Vector3.one;
        // Every UIButtonMessage is pointed at this window, so the menu buttons' messages reach
        // this component's handlers.
        UIButtonMessage[] buttons = ButtonPanel.GetComponentsInChildren<UIButtonMessage>();
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].target = this.gameObject;
        }
        isShowItemPanel = true;
    }

    /// <summary>
    /// Clears NameStr together with the menu, so the name is not kept for a later action.
    /// </summary>
    void CloseButtonPanel()
    {
        Destroy(this.ButtonPanel);
        this.ButtonPanel = null;
        NameStr = string.Empty;
    }

    /// <summary>
    /// World position of the ChatText whose link was clicked last, set by HadleLink and used when
    /// placing the name menu.
    /// </summary>
    private Vector3 ShowItemPos;
    private ChatMessage chatMessage;
    private XmlDataParse _xmlDataParse;

    /// <summary>
    /// Shows an item tip from a comma separated string. The string holds the name, then an optional
    /// type id, then stat fields read by index.
    /// </summary>
    IEnumerator TransformItemTip(string item_param, int waitCount = 0)
    {
        // Retries wait one second before looking up the definition again.
        if (waitCount > 0)
            yield return new WaitForSeconds(1);
        string[] param = item_param.Split(new char[] { ',' });
        if (param.Length > 0)
        {
            string name = param[0];
            int type_id = 0;
            if (param.Length > 1)
            {
                int.TryParse(param[1], out type_id);
            }

            // A missing, zero or unparseable id falls back to a lookup by name. That lookup
            // returns 0 when no definition matches.
            if (type_id == 0)
            {
                type_id = this.FindItemID(name);
            }

            // If the definition is not cached, the first call requests it and schedules a retry
            // with waitCount 1. Retries at 1 and 2 schedule 2 and 3, and the retry at 3 gives up.
            // So at most three delayed attempts follow the request.
            if (Global.mInterClient.mItemDesp2.ContainsKey(type_id) == false)
            {
                if (waitCount == 0)
                {
                    Global.mInterClient.GetItemDesp(type_id, name);
                    StartCoroutine(TransformItemTip(item_param, 1));
                }
                else if (waitCount < 3)
                {
                    StartCoroutine(TransformItemTip(item_param, waitCount + 1));
                }
                yield break;
            }
            InterItem item = new InterItem();
            item.mTypeID = type_id;
            InterItemDef itemdesp = Global.mInterClient.mItemDesp2[type_id];
            item.mCritRate = itemdesp.mCritRate;
            // Short data is padded to 37 slots of "0". The first Length-1 fields are copied in,
            // and luck, durability and combat values come from the definition. Example:
            // "Sword,1005" copies only "Sword", so p[1] stays "0", but type_id is already 1005.
            if (param.Length <= 36)
            {
                string[] p = new string[37];
                for (int i = 0; i < 37; i++)
                    p[i] = "0";
                for (int i = 0; i < param.Length - 1; i++)
                {
                    p[i] = param[i];
                }
                p[3] = itemdesp.mLuck.ToString();
                p[4] = itemdesp.mDurationMax.ToString();
                p[5] = p[4];
                p[36] = itemdesp.mComatEffectiveness.ToString();
                param = p;
            }
            // After padding every array has at least 37 entries. int.Parse throws on any
            // non-numeric field, which ends the coroutine without a tip.
            if (param.Length > 36)
            {
                item.mItemlevel = int.Parse(param[2]);
                item.mLuck = int.Parse(param[3]);
                item.mDuraMax = int.Parse(param[4]);
                item.mDuration = int.Parse(param[5]);
                item.mItemFlags = int.Parse(param[6]);

                item.mAddAC = int.Parse(param[7]);
                item.mAddMAC = int.Parse(param[8]);
                item.mAddDC = int.Parse(param[9]);
                item.mAddMC = int.Parse(param[10]);
                item.mAddSC = int.Parse(param[11]);
                item.mProtect = int.Parse(param[12]);
                item.mAddHp = int.Parse(param[13]);
                item.mAddMp = int.Parse(param[14]);

                item.mUpgradeCount = int.Parse(param[15]);

                item.mWashPrayAdd1 = int.Parse(param[16]);
                item.mWashPrayAdd2 = int.Parse(param[17]);
                item.mWashPrayAdd3 = int.Parse(param[18]);
                item.mWashPrayAdd4 = int.Parse(param[19]);

                item.mWashPrayflags1 = int.Parse(param[20]);
                item.mWashPrayflags2 = int.Parse(param[21]);
                item.mWashPrayflags3 = int.Parse(param[22]);
                item.mWashPrayflags4 = int.Parse(param[23]);

                item.mStrongHp = int.Parse(param[24]);
                item.mStrongMp = int.Parse(param[25]);
                item.mStrongAc = int.Parse(param[26]);
                item.mStrongAcMax = int.Parse(param[27]);
                item.mStrongMac = int.Parse(param[28]);
                item.mStrongMacMax = int.Parse(param[29]);
                item.mStrongDc = int.Parse(param[30]);
                item.mStrongDcMax = int.Parse(param[31]);
                item.mStrongMc = int.Parse(param[32]);
                item.mStrongMcMax = int.Parse(param[33]);
                item.mStrongSc = int.Parse(param[34]);
                item.mStrongScMax = int.Parse(param[35]);
                item.mComat_effectiveness = int.Parse(param[36]);
                ItemTipPanel.Instance.Init(item, 0, string.Empty, true, true, -2);
            }
        }
    }
    /// <summary>
    /// Linear scan of the item definitions. It returns the type id of the first definition whose
    /// name matches, or 0 when none does.
    /// </summary>
    int FindItemID(string name)
    {
        Dictionary<int, InterItemDef> items = Global.mInterClient.mItemDesp2;
        foreach (KeyValuePair<int, InterItemDef> pair in items)
        {
            if (pair.Value.mName == name)
                return pair.Value.mTypeID;
        }
        return 0;
    }
    /// <summary>
    /// Turns HTML-style markup into NGUI markup. Example: "&lt;font
    /// color='#ff0000'&gt;x&lt;/font&gt;" becomes "[ff0000]x": the opening tag becomes "[", "'&gt;"
    /// becomes "]", and the closing tag is removed. Empty or null input is returned unchanged.
    /// </summary>
    string TipStringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);
        }
        return desp;
    }

    /// <summary>
    /// Builds a colored line for history entry count and creates a ChatText for it under the
    /// message panel. System entries close the color right after the prefix, so their text keeps
    /// its own colors. Every other channel colors the whole text.
    /// </summary>
    private void AddChatMessage(string text, int count, bool isInserst)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(colorStr[this.chatMessage.AllMessageType[count]]);
        sb.Append(ChanelStr[this.chatMessage.AllMessageType[count]]);
        sb.Append(" ");
        if (this.chatMessage.AllMessageType[count] == (int)ChatEventHandler.CHANEL_TYPE.TO_SYSTEM)
        {
            sb.Append("[-]");
            sb.Append(text);
        }
        else
        {
            sb.Append(text);
            sb.Append("[-]");
        }

        GameObject realPanel = uiMessagePanel.gameObject;
        GameObject temChangePref = NGUITools.AddChild(realPanel, changePref);
        ChatText chatText = temChangePref.GetComponent<ChatText>();
        // The text width is the clip region width minus 35.
        chatText.init(this, fontSize, (int)this.uiMessagePanel.baseClipRegion.z - 35, this.chatMessage.AllMessageType[count], sb.ToString(), true);

        showingObjs.Add(temChangePref);

        MessObj messO;
        messO = new MessObj();
        messO.chatText = chatText;
        messO.oj = temChangePref;
        messO.type = this.chatMessage.AllMessageType[count];
        // With isInserst, the entry goes on top. When entries already exist, the new text is
        // parked at z -10000 and attached above the current first entry by a coroutine. Top
        // insertions beyond the cap are discarded at once; appends are never capped.
        if (isInserst && this.messObj.Count <= maxMessageCount)
        {
            if (this.messObj.Count > 0)
            {
                chatText.transform.localPosition = new Vector3(0, 0, -10000);
                chatText.StartCoroutine(chatText.AppendAttachChatTextTop(this.messObj[0].chatText));
            }
            this.messObj.Insert(0, messO);
        }
        else if (!isInserst)
        {
            this.messObj.Add(messO);
        }
        else
        {
            messO.chatText.StopAllCoroutines();
            Destroy(messO.oj);
        }

    }
    bool isLoading = false;
    /// <summary>
    /// Shows the JiaZai object and sets isLoading. UnLoading reverses both.
    /// </summary>
    private void Loading()
    {
        this.isLoading = true;
        Global.uiMsgReceive.JiaZai.SetActive(true);
    }

    /// <summary>
    /// Acts only while isLoading is true, so repeated calls hide JiaZai once.
    /// </summary>
    private void UnLoading()
    {
        if (isLoading is true)
        {
            this.isLoading = false;
            Global.uiMsgReceive.JiaZai.SetActive(false);
        }
    }
    bool isShowChatChanel = false;

    /// <summary>
    /// Opening moves button i to y 60*(i+1) over 0.05*(i+1) seconds, but only if it sits at or
    /// below 37*(i+1). Example: button 2 goes to y 180 over 0.15 s. Closing moves every button with
    /// y at or above 0 back to the origin.
    /// </summary>
    void ShowChatChanel()
    {
        if (this.isShowChatChanel is true)
        {
            for (int i = 0; i < this.LowButton.Length; i++)
            {
                if (this.LowButton[i].transform.localPosition.y <= 37.0f * (i + 1))
                {
                    iTween.MoveTo(this.LowButton[i], iTween.Hash(
                        "position", new Vector3(this.LowButton[i].transform.localPosition.x, 60.0f * (i + 1), this.LowButton[i].transform.localPosition.z),
                        "islocal", true,
                        "time", 0.05f * (i + 1),
                        "EaseType", iTween.EaseType.linear
                        ));
                }
            }
        }
        else
        {
            for (int i = 0; i < this.LowButton.Length; i++)
            {
                if (this.LowButton[i].transform.localPosition.y >= 0.0f)
                {
                    iTween.MoveTo(this.LowButton[i], iTween.Hash(
                        "position", new Vector3(0.0f, 0.0f, 0.0f),
                        "islocal", true,
                        "time", 0.05f * (i + 1),
                        "EaseType", iTween.EaseType.linear
                        ));
                }
            }
        }
    }

    
    #region  sendByphp

    /// <summary>
    /// Masks url and vrl in either case with *** in the typed text. Then it appends GPS and turns
    /// [url= and [/url] into vrl tags. The order matters: GPS is added after masking, so its own
    /// link tags survive as vrl tags.
    /// </summary>
    private void SendMessageToServer(int type, string text, string target, string GPS)
    {
        StringBuilder sbt = new StringBuilder();
        sbt.Append(text).Replace("url", "***").Replace("vrl", "***").Replace("URL", "***").Replace("VRL", "***").Append(GPS).Replace("[url=", "[vrl=").Replace("[/url]", "[/vrl]");
        text = sbt.ToString();

        switch (type)
        {
            case (int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE:
                // Private text still begins with the space that followed the name, and
                // Substring(1) removes that one character.
                Global.mInterClient.PrivateChat(target, text.Substring(1), this.NewShowItemPos);
                break;
            case (int)ChatEventHandler.CHANEL_TYPE.TO_COMMON:
                Global.mInterClient.NormalChat(text, this.NewShowItemPos);
                break;
            case (int)ChatEventHandler.CHANEL_TYPE.TO_GROUP:
                Global.mInterClient.GroupChat(text, this.NewShowItemPos);
                break;
            case (int)ChatEventHandler.CHANEL_TYPE.TO_GUILD:
                Global.mInterClient.GuildChat(text, this.NewShowItemPos);
                break;
            case (int)ChatEventHandler.CHANEL_TYPE.TO_WORLD:
                Global.mInterClient.WorldChat(text, this.NewShowItemPos);
                break;
            case (int)ChatEventHandler.CHANEL_TYPE.TO_TRUMPET:
                Global.mInterClient.HornChat(text, this.NewShowItemPos);
                break;
        }
    }

    #endregion

    #region  ButtonClick
    /// <summary>
    /// Appends a quick phrase to the input and hides the warning.
    /// </summary>
    public void HighSpeedTalk(string text)
    {
        this.input.value += text;
        this.SetWarningActive();
    }

    public void CloseHighSpeed()
    {
        Destroy(HighSpeedPanel);
        this.HighSpeedPanel = null;
    }

    /// <summary>
    /// Also the Invoke target after the empty-send warning. It is called by name as a string, so
    /// renaming the method breaks that call.
    /// </summary>
    void SetWarningActive()
    {
        this.Warning.gameObject.SetActive(false);
    }
    /// <summary>
    /// Closes the chat, opens the role info window for NameStr, and then destroys the menu.
    /// </summary>
    private void ckzb_Click()//角色装备
    {
        this.CloseButton_Click(null);
        AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("角色信息"
            , null
            , this.NameStr));
        this.CloseButtonPanel();
    }

    /// <summary>
    /// Asks for NameStr to be added as a friend through MsgDispatch, then closes the menu.
    /// </summary>
    private void jwhy_Click()//加为好友
    {
        MsgDispatch.SendMsg((int)FIT.GUI.eFAEvents.FAE_ExternRightMenuAddFriend, this.NameStr, false);
        this.CloseButtonPanel();
    }

    /// <summary>
    /// Switches to private chat with the clicked name, then closes the menu.
    /// </summary>
    private void siliao_Click()//私聊
    {
        this.SelectTalkChanel(false, this.NameStr);
        this.CloseButtonPanel();
    }

    /// <summary>
    /// Repeats the self check that ClickName performs, then sends the team invite.
    /// </summary>
    private void yqzd_Click()//邀请组队
    {
        if (this.NameStr == Global.mInterClient.mMainCharacter.mName)
        {
            Global.Alert("不能邀请自己组队！");
            return;
        }
        MsgDispatch.SendMsg((int)FIT.GUI.eFAEvents.FAE_ExternRightMenuTeam, this.NameStr, false);
        this.CloseButtonPanel();
    }
    /// <summary>
    /// Face buttons are named by number. Ids 1 to 20 insert a [%id%] tag. Higher ids need VIP time,
    /// and without it an update message with value 1 is sent instead. Names that are 0 or not
    /// numeric are ignored.
    /// </summary>
    private void SelectFace(GameObject sender)
    {
        if (sender != null)
        {
            int faceId = 0;
            int.TryParse(sender.name, out faceId);
            if (faceId > 0 && faceId <= 20)
            {
                this.input.value += "[%" + sender.name + "%]";
            }
            else if (faceId > 20)
            {
                //判断是否会员
                if (VIP.VIPTIME > 0)
                {
                    this.input.value += "[%" + sender.name + "%]";
                }
                else
                {
                    MsgDispatch.SendMsg((int)FIT.GUI.eFAEvents.FAE_ChatAndPriceUpdate, 1, false);
                }
            }
        }
    }

    /// <summary>
    /// 快捷用语
    /// </summary>
    public void HighSpeedButton_click()
    {
        // Toggles the quick phrase panel. The face panel is always hidden first.
        this.mFacePanel.SetActive(false);
        if (this.HighSpeedPanel == null)
        {
            HighSpeedPanel = NGUITools.AddChild(Panel, HighSpeedPref);
            HighSpeedPanel.transform.localScale = Vector3.one;
            HighSpeedPanel.transform.localPosition = new Vector3(430, 0);
            HighSpeed hs = HighSpeedPanel.GetComponent<HighSpeed>();
            hs.Init(this);
        }
        else
        {
            Destroy(HighSpeedPanel);
            this.HighSpeedPanel = null;
        }
    }
    /// &lt;summary&gt;
    /// 关闭对话框
    /// &lt;/summary&gt;
    private void CloseButton_Click(object obj = null)
    {
        // Stops each entry's coroutines before destroying it, so no append coroutine runs on a
        // removed object. It stores the send channel so the next opening restores it through
        // SelectTalkChanel(true).
        this.chatMessage.isShowChatPanel = false;
        for (int i = 0; i < this.messObj.Count; i++)
        {
            this.messObj[i].chatText.StopAllCoroutines();
            Destroy(this.messObj[i].oj);
        }
        this.messObj.RemoveRange(0, messObj.Count);
        Global.lastChatType = this.currentSelectPage;
    }
    /// &lt;summary&gt;
    /// 当前聊天频道点击，显示聊天频道列表或隐藏聊天频道栏
    /// &lt;/summary&gt;
    public void CurrentChatButton_Click()
    {
        // Flips the channel list state and animates the buttons to match.
        this.isShowChatChanel = !this.isShowChatChanel;
        this.ShowChatChanel();
    }

    /// &lt;summary&gt;
    /// 发送消息
    /// &lt;/summary&gt;
    public void SendMesButton_Click()
    {
        // Sends the typed text with no position link.
        SendMesButtonClick(string.Empty);
    }

    /// <summary>
    /// Checks the input and sends it on the current channel. Order: pick a sendable channel,
    /// extract a position tag, block VIP faces, limit size, then run the channel-specific rules.
    /// Every refusal returns with an alert. Most successful sends clear the input.
    /// </summary>
    void SendMesButtonClick(string GPS)
    {
        // The All and System pages cannot be sent to. The channel saved in templastChatType is
        // used instead, or common chat when nothing was saved.
        if (currentSelectPage == (int)ChatEventHandler.CHANEL_TYPE.TO_ALL ||
            currentSelectPage == (int)ChatEventHandler.CHANEL_TYPE.TO_SYSTEM)
        {
            if (this.templastChatType != -1)
            {
                this.currentSelectPage = templastChatType;
            }
            else
            {
                this.currentSelectPage = (int)ChatEventHandler.CHANEL_TYPE.TO_COMMON;
            }
        }
        this.mFacePanel.SetActive(false);
        string contents = input.value;
        this.NewShowItemPos = int.MaxValue;
        // Example: "##15,Sword##" matches, and Substring(2, IndexOf(",") - 2) yields "15", so
        // NewShowItemPos becomes 15. If there is no match, it stays int.MaxValue.
        Regex regpos = new Regex("##\\d+,\\S+?##");
        Match matchpos = regpos.Match(contents);
        if (matchpos.Success)
        {
            string content = matchpos.Value;
            int posInt;
            if (content.Contains(",") && int.TryParse(content.Substring(2, content.IndexOf(",") - 2), out posInt))
            {
                this.NewShowItemPos = posInt;
            }
            else
            {
                this.NewShowItemPos = int.MaxValue;
            }
        }
        //增加对表情的判断，如果是VIP可以显示新表情
        if (VIP.VIPTIME <= 0)
        {
            // Without VIP time, any [%n%] tag with n above 20 clears the whole input and refuses
            // the send. Example: "[%25%]" yields "25" from Substring(2, Length - 4).
            regpos = new Regex(@"\[%\d+?%]");
            MatchCollection matchs = regpos.Matches(contents);
            if (matchs.Count > 0)
            {
                string newSign = string.Empty;
                int newSignInt = 0;
                foreach (Match match in matchs)
                {
                    newSign = match.Value.Substring(2, match.Value.Length - 4);
                    if (int.TryParse(newSign, out newSignInt) && newSignInt > 20)
                    {
                        Global.Alert("不能发送VIP表情，请重新输入！");
                        this.input.value = string.Empty;
                        return;
                    }
                }
            }
        }

        Encoding ed = Encoding.GetEncoding("UTF-8");
        int byteCount = 0;
        if (ed != null)
        {
            byteCount = ed.GetByteCount(contents);
        }
        // The limit counts UTF-8 bytes, not characters. A CJK character takes three bytes, so 165
        // of them (495 bytes) pass and 166 (498 bytes) are refused.
        if (byteCount > 496)
        {
            Global.Alert("发送字数超过限制，请重新输入！");
            return;
        }

        // For channels other than private, the raw input is remembered before channel checks; the
        // private branch stores the message text after sending.
        if (currentSelectPage != (int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE)
        {
            Global.saveLastWords = this.input.value;
        }

        // A position link alone counts as content, which lets SendGPSPos send with an empty input.
        if (contents.Length >= 1 || GPS != string.Empty)
        {
            if (currentSelectPage == (int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE)
            {
                // Example: with TargetName "Bob", "/Bob hi" passes and Substring(4) gives " hi";
                // "hi" alone is refused.
                if (TargetName == string.Empty || TargetName == null || !contents.StartsWith("/" + TargetName))
                {
                    Global.Alert("缺少私聊对象!!");
                    return;
                }
                string text;
                try
                {
                    text = contents.Substring(TargetName.Length + 1);
                }
                catch
                {
                    Global.Alert("缺少私聊对象!!");
                    return;
                }

                if (text != null)
                {
                    string st = text.Trim();
                    // Only whitespace after the name is refused unless a position link is
                    // attached.
                    if (st == string.Empty && string.IsNullOrEmpty(GPS))
                    {
                        Global.Alert("请在名字后输入私聊内容!!");
                        return;
                    }
                }
                this.SendMessageToServer((int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE, text, TargetName, GPS);
                Global.saveLastWords = text;
                Global.saveLastName = TargetName;
                // The input returns to the bare prefix, so the next message goes to the same
                // target.
                this.input.value = "/" + TargetName + " ";
            }
            else if (currentSelectPage == (int)ChatEventHandler.CHANEL_TYPE.TO_WORLD)
            {
                // The world channel allows one message per 20 seconds of game time. The gap is
                // compared against 20 times Time.timeScale.
                if (Time.time - LastWorldChatTime > 20.0f * Time.timeScale)
                {
                    // Each identical resend raises the counter. A new text starts at 1 and repeats
                    // reach 2, 3 and 4. The fifth identical attempt hits 5 and is refused, as is
                    // every later one, until the text changes.
                    if (this.input.value == LastWorldChatMessage)
                    {
                        LastWorldChatIndex++;
                        if (LastWorldChatIndex >= 5)
                        {
                            Global.Alert("您已经重复说过同一句话了，换一句吧？");
                        }
                        else
                        {
                            LastWorldChatTime = Time.time;
                            LastWorldChatMessage = contents;
                            this.input.value = string.Empty;
                            this.SendMessageToServer(currentSelectPage, contents, string.Empty, GPS);
                        }
                    }
                    else
                    {
                        LastWorldChatIndex = 1;
                        LastWorldChatTime = Time.time;
                        LastWorldChatMessage = contents;
                        this.input.value = string.Empty;
                        this.SendMessageToServer(currentSelectPage, contents, string.Empty, GPS);
                    }
                }
                else
                {
                    // Example: 7.5 seconds after the last world message at time scale 1, the alert
                    // shows 12 seconds left.
                    int counter = (int)(20.0f - (Time.time - LastWorldChatTime) / Time.timeScale);
                    Global.Alert("世界频道发言还需间隔" + counter + "秒！");
                }
            }
            else if (currentSelectPage == (int)ChatEventHandler.CHANEL_TYPE.TO_GROUP)
            {
                // Group chat needs at least one group member listed.
                if (Global.mInterClient.mMainCharacter.mGroupMembers.Count < 1)
                {
                    Global.Alert("您未加入任何队伍，不能发言");
                }
                else
                {
                    this.input.value = string.Empty;
                    this.SendMessageToServer(currentSelectPage, contents, string.Empty, GPS);
                }
            }
            else if (currentSelectPage == (int)ChatEventHandler.CHANEL_TYPE.TO_GUILD)
            {
                // Guild chat is refused while the guild title is the request job.
                if (this.checkInReqGuild())
                {
                    Global.Alert("您还未加入任何公会");
                }
                else
                {
                    this.input.value = string.Empty;
                    this.SendMessageToServer(currentSelectPage, contents, string.Empty, GPS);
                }
            }
            else 
            {
                // Common, trumpet and any other channel are sent without extra checks.
                this.input.value = string.Empty;
                this.SendMessageToServer(currentSelectPage, contents, string.Empty, GPS);
            }
        }
        else
        {
            this.Warning.gameObject.SetActive(true);
            this.Warning.fontSize = 30;
            this.Warning.text = warn;
            // CancelInvoke restarts the 1.5 second timer if send is pressed again while the
            // warning shows.
            CancelInvoke("SetWarningActive");
            Invoke("SetWarningActive", 1.5f);
        }
    }

    /// <summary>
    /// True when the guild title equals GUILD_JOB.JOB_GUILD_REQUEST. SendMesButtonClick then
    /// refuses guild chat.
    /// </summary>
    private bool checkInReqGuild()
    {
        return Global.mInterClient.mMainCharacter.mGuildTitle == (int)InterMsg.GUILD_JOB.JOB_GUILD_REQUEST;
    }
    #endregion

    #region  HTTPMSG&AddChatMessage
    /// <summary>
    /// 普通信息请求
    /// </summary>
    /// <param name="param"></param>
    private void GetResNormal(object param)
    {
        // Each channel handler casts its payload to string and forwards it with its own channel
        // type.
        this.GetResMsg((int)ChatEventHandler.CHANEL_TYPE.TO_COMMON, (string)param);
    }
    /// <summary>
    /// 世界信息请求
    /// </summary>
    /// <param name="param"></param>
    private void GetResWorld(object param)
    {
        this.GetResMsg((int)ChatEventHandler.CHANEL_TYPE.TO_WORLD, (string)param);
    }
    /// <summary>
    /// 队伍请求
    /// </summary>
    /// <param name="param"></param>
    private void GetResGroup(object param)
    {
        this.GetResMsg((int)ChatEventHandler.CHANEL_TYPE.TO_GROUP, (string)param);
    }
    /// <summary>
    ///公会
    /// </summary>
    /// <param name="param"></param>
    private void GetResGuild(object param)
    {
        this.GetResMsg((int)ChatEventHandler.CHANEL_TYPE.TO_GUILD, (string)param);
    }
    /// <summary>
    /// 传音
    /// </summary>
    /// <param name="param"></param>
    private void GetResTrumpet(object param)
    {
        this.GetResMsg((int)ChatEventHandler.CHANEL_TYPE.TO_TRUMPET, (string)param);
    }
    /// <summary>
    /// 私聊
    /// </summary>
    /// <param name="param"></param>
    private void GetResPrivate(object param)
    {
        // The private payload is a dictionary with "msg" and "targetname". "uid" is optional and
        // falls back to "demo".
        Dictionary<object, object> _dictionaryObject = (Dictionary<object, object>)param;
        string _tempuid = "demo";
        if (_dictionaryObject.ContainsKey("uid") == true)
        {
            _tempuid = (string)_dictionaryObject["uid"];
        }
        this.GetResMsg((int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE,
            (string)_dictionaryObject["msg"],
            (string)_dictionaryObject["targetname"],
            _tempuid);
    }

    private Recieve m_Recieve;
    /// <summary>
    /// 获得服务器的回复OBJ
    /// </summary>
    /// <param name="state"></param>
    /// <param name="msg"></param>
    private void GetResMsg(int state, string msg, string target_name = "", string touid = "")
    {
        // SendPHP starts even for an empty message. The local echo below happens only for
        // non-empty text.
        StartCoroutine(SendPHP(state, msg, target_name, touid));
        if (string.IsNullOrEmpty(msg) == false)
        {
            msg = ChatMessage.ItmeFilter(msg);
            msg = this.chatMessage.ReplaceTag(msg);

            // VIP time adds an orange VIP tag after the player's name in non-private echoes.
            string strVip = VIP.VIPTIME > 0 ? " [ff9900] [VIP][-]" : string.Empty;
            string realMsg = null;
            if (state == (int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE)
            {
                // Private echoes name the target as a clickable link. Other channels name the
                // player, so clicking either reaches HadleLink.
                realMsg = "你对" + "[url=event:local_name_" + target_name + "][00FF00][ " + target_name + " ][-][/url]" + " 说: " + msg;
                // Both lists grow together, so index i of each always describes the same message.
                this.chatMessage.AllRecieveMessage.Add(realMsg);
                this.chatMessage.AllMessageType.Add(state);
            }
            else
            {
                realMsg = "[url=event:local_name_" + Global.mInterClient.mMainCharacter.mName + "][00FF00][ " + Global.mInterClient.mMainCharacter.mName + " ][-][/url]"
                    + strVip + "  : " + msg;
                this.chatMessage.AllRecieveMessage.Add(realMsg);
                this.chatMessage.AllMessageType.Add(state);
            }
            // Posting through AddQitaMsg puts the echo into chatScrollPanel via GetMsgFromServer.
            AddQitaMsg(state, realMsg);
            // Trumpet messages also drive the trumpet banner. VIP chooses the wider name spacing
            // and passes true.
            if (state == (int)ChatEventHandler.CHANEL_TYPE.TO_TRUMPET)
            {
                if (VIP.VIPTIME > 0)
                {
                    this.chatMessage.trumpet.Init("[00FF00][ " + Global.mInterClient.mMainCharacter.mName + " ][-]　　: ", msg, true);
                }
                else
                {
                    this.chatMessage.trumpet.Init("[00FF00][ " + Global.mInterClient.mMainCharacter.mName + " ][-]: ", msg, false);
                }
            }
        }
    }
    /// <summary>
    /// 连接PHP服务器
    /// </summary>
    /// <param name="State"></param>
    /// <param name="Msg"></param>
    /// <param name="TargetName"></param>
    /// <param name="TOUID"></param>
    /// <returns></returns>
    IEnumerator SendPHP(int State, string Msg, string TargetName = "", string TOUID = "")
    {
        // Posts one chat record to chat.php. It signs the fields with an MD5 hash wrapped in two
        // random keys, and logs the response or the error. Nothing it returns affects the chat
        // display.
        string uid = string.Empty;
        uid = m_Recieve.uid;
        string uname = string.Empty;
        if (Global.mInterClient != null && Global.mInterClient.mMainCharacter != null)
        {
            uname = Global.mInterClient.mMainCharacter.mName;
        }

        string stype = string.Empty;
        // Channel codes sent as "type": world and trumpet share 1, guild 2, group 3, common 4,
        // private 5, and any other value sends -1.
        switch (State)
        {
            case (int)ChatEventHandler.CHANEL_TYPE.TO_WORLD:
            case (int)ChatEventHandler.CHANEL_TYPE.TO_TRUMPET:
                stype = "1";
                break;
            case (int)ChatEventHandler.CHANEL_TYPE.TO_GUILD:
                stype = "2";
                break;
            case (int)ChatEventHandler.CHANEL_TYPE.TO_GROUP:
                stype = "3";
                break;
            case (int)ChatEventHandler.CHANEL_TYPE.TO_COMMON:
                stype = "4";
                break;
            case (int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE:
                stype = "5";
                break;
            default:
                stype = (-1).ToString();
                break;
        }

        string isdemo = string.Empty;
        isdemo = "0";

        // The signed string joins uid, name, type code, server id, message and the demo flag in
        // that order. Private messages add the target uid and name. The form must carry the same
        // values.
        string md5 = uid + uname + stype + DisplayMap.mServerId + Msg + isdemo;

        if (State == (int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE)
        {
            md5 = md5 + TOUID + TargetName;
        }

        string key = string.Empty;
        string key2 = string.Empty;
        key = GetRandomString();
        key2 = GetRandomString();

        // Hash input is key2, then the joined fields, then key.
        string md5Hash = GetMD5HashHex(key2 + md5 + key);
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);//string
        form.AddField("uname", uname);//string utf8编码
        form.AddField("type", stype);//int
        form.AddField("zoneid", DisplayMap.mServerId);//int
        form.AddField("content", Msg);//string utf8编码
        form.AddField("is_demo", isdemo);//int
        if (State == (int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE)
        {
            form.AddField("to_uid", TOUID);//string
            form.AddField("to_uname", TargetName);//string utf8编码
        }
        // "r" carries key, hash and key2. With the default 8-character keys and a 32-character hex
        // hash, it is 48 characters.
        form.AddField("r", key + md5Hash + key2);

        WWW www = new WWW(Global.serverRes + "chat/chat.php", form);
        yield return www;
        if (www.HasNoError())
        {
            if (string.IsNullOrEmpty(www.text) == false)
            {
                // A non-empty response is logged together with both keys and the hashed string.
                string deb = string.Empty;
                deb += "Key1 = " + key;
                deb += "\nKey2 = " + key2;
                deb += "\nMD5String = " + key2 + md5 + key;
                deb += "\nMD5 = " + md5Hash;
                deb += "\nr = " + key + md5Hash + key2;
                deb += "\n" + www.text;
                Debug.Log(deb);
            }
        }
        else
        {
            Debug.Log(www.error);
        }
    }
    /// <summary>
    /// 随机
    /// </summary>
    /// <param name="length"></param>
    /// <param name="useNum"></param>
    /// <param name="useLow"></param>
    /// <param name="useUpp"></param>
    /// <param name="useSpe"></param>
    /// <param name="custom"></param>
    /// <returns></returns>
    string GetRandomString(int length = 8, bool useNum = true, bool useLow = true, bool useUpp = true, bool useSpe = false, string custom = "")
    {
        // Seeds System.Random from four cryptographic random bytes. It then draws length
        // characters from the pool: custom text first, then digits, lower and upper letters, and
        // symbols when enabled.
        byte[] b = new byte[4];
        new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(b);
        System.Random r = new System.Random(BitConverter.ToInt32(b, 0));
        // s starts as null, so a length of zero returns null rather than an empty string.
        string s = null;
        string str = custom;

        if (useNum == true) { str += "0123456789"; }
        if (useLow == true) { str += "abcdefghijklmnopqrstuvwxyz"; }
        if (useUpp == true) { str += "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; }
        if (useSpe == true) { str += "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~"; }

        for (int i = 0; i < length; i++)
        {
            s += str.Substring(r.Next(0, str.Length - 1), 1);
        }
        return s;
    }
    /// <summary>
    /// GetMD5HashHex
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    string GetMD5HashHex(string input)
    {
        string result = string.Empty;

        // Hashes the UTF-8 bytes. Uri.HexEscape turns each byte into % and two uppercase hex
        // digits, e.g. 0x0A becomes %0A. Removing % and lowering gives 32 lowercase hex
        // characters.
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] bs = md5.ComputeHash(Encoding.UTF8.GetBytes(input.ToCharArray(), 0, input.Length));

        for (int i = 0; i < bs.Length; i++)
        {
            result += Uri.HexEscape((char)bs[i]);
        }
        if (!string.IsNullOrEmpty(result))
        {
            result = result.Replace("%", string.Empty);
        }
        result = result.ToLower();
        return result;
    }

    /// <summary>
    /// 转换UTF8
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    string EncodingUTF8(string str)
    {
        // Each UTF-8 byte becomes % followed by Convert.ToString in base 16, which uses lowercase
        // digits and no padding.
        StringBuilder s = new StringBuilder();
        Byte[] b = System.Text.Encoding.UTF8.GetBytes(str);

        for (int i = 0; i < b.Length; i++)
        {
            s.Append("%" + System.Convert.ToString(b[i], 16));//这里要加上"%"  
        }
        return s.ToString();
    }

    #endregion

    /// <summary>
    /// Hides the warning once the input is clicked.
    /// </summary>
    public void Input_Click()
    {
        this.Warning.gameObject.SetActive(false);
    }
    /// <summary>
    /// 点击表情按钮，弹出表情选择对话框，从新规划LowButton按钮
    /// </summary>
    public void FaceButtonClick()
    {
        // Closes the quick phrase panel first, so only one of the two panels is open. Then it
        // toggles the face panel at a fixed spot.
        if (this.HighSpeedPanel != null)
        {
            this.CloseHighSpeed();
        }
        if (this.mFacePanel.activeSelf)
        {
            this.mFacePanel.SetActive(false);
        }
        else
        {
            this.mFacePanel.SetActive(true);
            this.mFacePanel.transform.localPosition = new Vector3(130, 85);
        }
    }

    public void SendGPSPos()
    {
        // Builds a GPS link from the map id and the target's logic position. It is passed as GPS,
        // so it is appended to the typed text and can be sent alone.
        string colorPos = "[url=event:local_GPS_" + Global.mInterClient.mMap.mMap_ID + "_" + DisplayMap.mTarget.mLogicPositionX + "_" + DisplayMap.mTarget.mLogicPositionY + "][00f2e7] 坐标 | " + Global.mInterClient.mMap.mName +
    "【" + DisplayMap.mTarget.mLogicPositionX + "." + DisplayMap.mTarget.mLogicPositionY + "】[-][/url]";
        this.SendMesButtonClick(colorPos);
    }
    #region top left button

    /// <summary>
    /// Each Select button collapses the channel list, sets both the send channel and
    /// Global.lastChatType, and updates the label. The display filter is not changed.
    /// </summary>
    public void SelectPerChatButton_Click()
    {
        this.isShowChatChanel = false;
        this.ShowChatChanel();
        Global.lastChatType = this.currentSelectPage = (int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE;
        this.SetSelectButtonFont();
    }

    public void SelectCommonButton_Click()
    {
        this.isShowChatChanel = false;
        this.ShowChatChanel();
        Global.lastChatType = this.currentSelectPage = (int)ChatEventHandler.CHANEL_TYPE.TO_COMMON;
        this.SetSelectButtonFont();
    }

    public void SelectTeamButton_Click()
    {
        this.isShowChatChanel = false;
        this.ShowChatChanel();
        Global.lastChatType = this.currentSelectPage = (int)ChatEventHandler.CHANEL_TYPE.TO_GROUP;
        this.SetSelectButtonFont();
    }

    public void SelectGuildButton_Click()
    {
        this.isShowChatChanel = false;
        this.ShowChatChanel();
        Global.lastChatType = this.currentSelectPage = (int)ChatEventHandler.CHANEL_TYPE.TO_GUILD;
        this.SetSelectButtonFont();
    }

    public void SelectWorldButton_Click()
    {
        this.isShowChatChanel = false;
        this.ShowChatChanel();
        Global.lastChatType = this.currentSelectPage = (int)ChatEventHandler.CHANEL_TYPE.TO_WORLD;
        this.SetSelectButtonFont();
    }
    public void SelectTrumpetButton_Click()
    {
        this.isShowChatChanel = false;
        this.ShowChatChanel();
        Global.lastChatType = this.currentSelectPage = (int)ChatEventHandler.CHANEL_TYPE.TO_TRUMPET;
        this.SetSelectButtonFont();
    }

    /// <summary>
    /// Switches the display to all messages. A sendable channel is kept in templastChatType first,
    /// so sending from this page still uses it.
    /// </summary>
    public void ShowAllButton_Click()
    {
        FirstShow((int)ChatEventHandler.CHANEL_TYPE.TO_ALL);

        if (currentSelectPage != (int)ChatEventHandler.CHANEL_TYPE.TO_ALL && currentSelectPage != (int)ChatEventHandler.CHANEL_TYPE.TO_SYSTEM)
        {
            this.templastChatType = this.currentSelectPage;
        }
        Global.lastChatType = this.currentSelectPage = (int)ChatEventHandler.CHANEL_TYPE.TO_ALL;
    }

    /// <summary>
    /// Same pattern as ShowAllButton_Click for the system page.
    /// </summary>
    public void ShowSystemButton_Click()
    {
        FirstShow((int)ChatEventHandler.CHANEL_TYPE.TO_SYSTEM);
        if (currentSelectPage != (int)ChatEventHandler.CHANEL_TYPE.TO_ALL && currentSelectPage != (int)ChatEventHandler.CHANEL_TYPE.TO_SYSTEM)
        {
            this.templastChatType = this.currentSelectPage;
        }
        Global.lastChatType = this.currentSelectPage = (int)ChatEventHandler.CHANEL_TYPE.TO_SYSTEM;
    }

    /// <summary>
    /// These Show buttons change the display filter and then also make that page the send channel.
    /// </summary>
    public void ShowWorldButton_Click()
    {
        FirstShow((int)ChatEventHandler.CHANEL_TYPE.TO_WORLD);
        this.SelectWorldButton_Click();
    }

    public void ShowGuildButton_Click()
    {
        FirstShow((int)ChatEventHandler.CHANEL_TYPE.TO_GUILD);
        this.SelectGuildButton_Click();
    }

    public void ShowTeamButton_Click()
    {
        FirstShow((int)ChatEventHandler.CHANEL_TYPE.TO_GROUP);
        this.SelectTeamButton_Click();
    }

    public void ShowCommonButton_Click()
    {
        FirstShow((int)ChatEventHandler.CHANEL_TYPE.TO_COMMON);
        this.SelectCommonButton_Click();
    }

    /// <summary>
    /// Resets all seven top buttons to the dark sprite, then marks the one for curShowingPage. The
    /// trumpet page has no button, so no button is marked for it.
    /// </summary>
    void UpdateLeftButtonState()
    {
        btnTopAll.GetComponent<UISprite>().spriteName = "zuoan_hei";
        btnTopPrivate.GetComponent<UISprite>().spriteName = "zuoan_hei";
        btnTopTeam.GetComponent<UISprite>().spriteName = "zuoan_hei";
        btnTopWorld.GetComponent<UISprite>().spriteName = "zuoan_hei";
        btnTopSystem.GetComponent<UISprite>().spriteName = "zuoan_hei";
        btnTopCommon.GetComponent<UISprite>().spriteName = "zuoan_hei";
        btnTopGuild.GetComponent<UISprite>().spriteName = "zuoan_hei";

        if (this.curShowingPage == (int)ChatEventHandler.CHANEL_TYPE.TO_ALL)
        {
            btnTopAll.GetComponent<UISprite>().spriteName = "zuoan_hong";
        }
        else if (this.curShowingPage == (int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE)
        {
            btnTopPrivate.GetComponent<UISprite>().spriteName = "zuoan_hong";
        }
        else if (this.curShowingPage == (int)ChatEventHandler.CHANEL_TYPE.TO_GROUP)
        {
            btnTopTeam.GetComponent<UISprite>().spriteName = "zuoan_hong";
        }
        else if (this.curShowingPage == (int)ChatEventHandler.CHANEL_TYPE.TO_WORLD)
        {
            btnTopWorld.GetComponent<UISprite>().spriteName = "zuoan_hong";
        }
        else if (this.curShowingPage == (int)ChatEventHandler.CHANEL_TYPE.TO_SYSTEM)
        {
            btnTopSystem.GetComponent<UISprite>().spriteName = "zuoan_hong";
        }
        else if (this.curShowingPage == (int)ChatEventHandler.CHANEL_TYPE.TO_COMMON)
        {
            btnTopCommon.GetComponent<UISprite>().spriteName = "zuoan_hong";
        }
        else if (this.curShowingPage == (int)ChatEventHandler.CHANEL_TYPE.TO_GUILD)
        {
            btnTopGuild.GetComponent<UISprite>().spriteName = "zuoan_hong";
        }
    }

    /// <summary>
    /// Shows private messages and selects the private channel.
    /// </summary>
    public void ShowPerChatButton_Click()
    {
        
        FirstShow((int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE);
        this.SelectPerChatButton_Click();
    }
    #endregion

    /// <summary>
    /// Toggles game sound through Global.OpenCloseSound.
    /// </summary>
    public void BugleSound()
    {
        Global.OpenCloseSound();
    }
    /// &lt;summary&gt;
    /// 处理事件LINK
    /// &lt;/summary&gt;
    /// &lt;param name="link"&gt;事件TXT&lt;/param&gt;
    public void HadleLink(string link, ChatText sender)
    {
        // Stores the sender's position before forwarding the link to XmlDataParse. Links that open
        // a name menu then find ShowItemPos already set.
        this.ShowItemPos = sender.transform.position;
        if (link != null && this._xmlDataParse != null)
        {
            _xmlDataParse.GotoTheTarget(link);
        }
    }

    /// <summary>
    /// Returns null when the face atlas failed to load in Start.
    /// </summary>
    public UIAtlas GetFaceAtlas()
    {
        return this.faceAtlas;
    }
}
