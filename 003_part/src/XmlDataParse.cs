using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's link and task text parser on the "Game" object.
/// </summary>
public class XmlDataParse : MonoBehaviour
{
    public static XmlDataParse mInstance;
    public bool isShowItem = false;
    public string ItemAttr = string.Empty;
    public bool isShowName = false;
    public string NameStr = string.Empty;

    void Awake()
    {
        mInstance = this;
    }

    /// <summary>
    /// Runs a link of the game's text: an "event:NAME" link goes to the server as a talk with NAME
    /// and the seed of the window that offered it.
    /// </summary>
    public void ParseLinkText(string link, string text, bool option1, int seed, bool option2)
    {
        if (link.StartsWith("event:"))
            Global.mInterClient.NpcTalk(seed, link.Substring(6));
    }

    /// <summary>
    /// The flying effect on the player before a server script moves it (art, which the world
    /// stand-in does not draw: it prints it).
    /// </summary>
    public void PlayFlyEffect()
    {
        System.Console.WriteLine("world: fly effect");
    }

    /// <summary>
    /// Runs a chat link: "event:local_name_NAME" opens the name menu, "event:local_item_ATTRS"
    /// the item's tip, "event:local_GPS_MAP_X_Y" walks there.
    /// </summary>
    public void GotoTheTarget(string link)
    {
        if (link.StartsWith("event:local_name_"))
        {
            this.NameStr = link.Substring("event:local_name_".Length);
            ZalvaNo.MsgDispatch.SendMsg(LocalMsgType.CHAT_SHOW_NAME, this.NameStr);
        }
        else if (link.StartsWith("event:local_item_"))
        {
            this.ItemAttr = link.Substring("event:local_item_".Length);
            ZalvaNo.MsgDispatch.SendMsg(LocalMsgType.CHAT_SHOW_ITEM_TIP, this.ItemAttr);
        }
        else if (link.StartsWith("event:local_GPS_"))
        {
            string[] pos = link.Substring("event:local_GPS_".Length).Split('_');
            DisplayMap.CrossAutoFindRoad(pos[0], int.Parse(pos[1]), int.Parse(pos[2]), string.Empty, 0, false, false);
        }
    }

    /// <summary>
    /// The NPC dialog: the text of the last NPC talk kept (13314) and the NPC who said it.
    /// </summary>
    public string mDialogHtml = string.Empty;
    public int mCurNpcID;

    void OnEnable()
    {
        ZalvaNo.MsgDispatch.AddListener(13314, OnNpcTalk);
    }

    void OnDisable()
    {
        ZalvaNo.MsgDispatch.RemoveListener(13314, OnNpcTalk);
    }

    /// <summary>
    /// The rebirth envoy's dialog (its costs in a &lt;value&gt; block) opens the rebirth page with
    /// this; while the page is open, the envoy's next dialog refreshes it (32909), and one without
    /// costs (the rebirth done) shows the success effect. The dialog part of the page gets it too.
    /// </summary>
    void OnNpcTalk(object param)
    {
        Dictionary<object, object> talk = (Dictionary<object, object>)param;
        string html = (string)talk["msg"];
        int npc = (int)(uint)talk["srcid"];
        bool open = AfWindowMgr.Instance.isOpen("转生使者");
        if (!html.Contains("<value>") && !(open && npc == mCurNpcID))
            return;
        mCurNpcID = npc;
        mDialogHtml = html;
        if (open)
        {
            ZalvaNo.MsgDispatch.SendMsg(LocalMsgType.ZHUANSHENG_UPDATE_SHOW, this, true);
            if (ZhuanshengPanel.IsSuccessInfo(html))
                AFUIManager.GetInstance().Open("zhuanshengsuccessprefab", null);
        }
        else
        {
            AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("转生使者", null, this));
        }
        Zhuanshengshizhe dialog = FindObjectOfType(typeof(Zhuanshengshizhe)) as Zhuanshengshizhe;
        if (dialog != null)
            dialog.setMessage(this);
    }
}
