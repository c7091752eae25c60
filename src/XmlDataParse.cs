using System.Collections.Generic;
using InterMsg;
using UnityEngine;
using ZalvaNo;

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
        MsgDispatch.AddListener(16146, OnTask);
        MsgDispatch.AddListener(13137, OnTaskDesp);
    }

    /// <summary>
    /// While set, the tracker does not start a quest marked "doing" by itself.
    /// </summary>
    public static bool mIsFirstOpenTask;
    public TaskController taskController;
    /// <summary>
    /// The main character's quests by id, from the server's quests (16146) and descriptions (13137).
    /// </summary>
    public Dictionary<int, TaskData> mTaskMap = new Dictionary<int, TaskData>();
    public int mTaskCount;
    /// <summary>
    /// The HUD quest tracker's lines.
    /// </summary>
    public List<UILabel> TaskLabels = new List<UILabel>();
    public string mTaskHtml = string.Empty;
    public string mTaskName = string.Empty;

    void OnDestroy()
    {
        MsgDispatch.RemoveListener(16146, OnTask);
        MsgDispatch.RemoveListener(13137, OnTaskDesp);
    }

    private void OnTask(object param)
    {
        InterTask task = (InterTask)param;
        TaskData data = new TaskData();
        data.mTaskID = task.mTaskID;
        data.mName = task.mName;
        data.mDesp = task.mDesp;
        data.mState = task.mState;
        data.mParam_1 = task.mParam_1;
        data.mParam_2 = task.mParam_2;
        data.mParam_3 = task.mParam_3;
        data.mParam_4 = task.mParam_4;
        mTaskMap[task.mTaskID] = data;
        mTaskCount = mTaskMap.Count;
        RefreshTask(task.mTaskID);
    }

    private void OnTaskDesp(object param)
    {
        int id = (int)param;
        InterTask task = Global.mInterClient.mMainCharacter.mTasks[id] as InterTask;
        if (task == null || !mTaskMap.ContainsKey(id))
        {
            return;
        }
        mTaskMap[id].mDesp = task.mDesp;
        if (taskController != null)
        {
            taskController.UpdateTaskDescript(new string[] { mTaskMap[id].mName, task.mDesp });
        }
        RefreshTask(id);
    }

    /// <summary>
    /// The tracker line showing the quest is filled again, an empty line takes a quest not shown yet,
    /// and the quest panel rebuilds its list (32866).
    /// </summary>
    private void RefreshTask(int id)
    {
        if (MiniTaskController.Instance != null)
        {
            MiniTaskController.Instance._TaskLabelData.DoingTaskIsOver(id);
            MiniTaskController.Instance._TaskLabelData.ShowNewTask();
        }
        MsgDispatch.SendMsg(LocalMsgType.UPDATETASKUI, id);
    }

    /// <summary>
    /// Does the quest a tracker line shows: runs the first link of its text.
    /// </summary>
    public void StartToGetTask(string label)
    {
        int start = label.IndexOf("[url=");
        if (start < 0)
        {
            return;
        }
        start += 5;
        int end = label.IndexOf(']', start);
        if (end < 0)
        {
            return;
        }
        ParseLinkText(label.Substring(start, end - start), string.Empty, false, 0, false);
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
        ZalvaNo.MsgDispatch.AddListener(eMsgOperate.eOP_NpcTalk, OnNpcTalk);
    }

    void OnDisable()
    {
        ZalvaNo.MsgDispatch.RemoveListener(eMsgOperate.eOP_NpcTalk, OnNpcTalk);
    }

    /// <summary>
    /// An NPC's decomposition window opens the decomposition page with the window's talk.
    /// The rebirth envoy's dialog (its costs in a &lt;value&gt; block) opens the rebirth page with
    /// this; while the page is open, the envoy's next dialog refreshes it (32909), and one without
    /// costs (the rebirth done) shows the success effect. The dialog part of the page gets it too.
    /// </summary>
    void OnNpcTalk(object param)
    {
        Dictionary<object, object> talk = (Dictionary<object, object>)param;
        if ((int)talk["windowid"] == (int)NPC_WINDOW_ID.NPC_WINDOW_DECOMPOSITION && (int)talk["talkid"] == 0)
            AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("分解", null, talk));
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
