using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's link and task text parser on the "Game" object.
/// </summary>
public class XmlDataParse : MonoBehaviour
{
    public static XmlDataParse mInstance;

    void Awake()
    {
        mInstance = this;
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
