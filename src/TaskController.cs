/*
 * Shows the quest panel: it builds one list entry for each quest held in the shared XmlDataParse
 * instance, sorts the entries, and shows the selected quest's description, reward items and action
 * button. Start hides the elements and binds this controller into XmlDataParse. It then builds the
 * list through GetTaskName and reveals the panel and its clip region after short delays. Selecting
 * an entry parses the quest's JSON description into the label and reward items, moves the
 * highlight and broadcasts FRESHMINITASK. The FRESHMINITASK and UPDATETASKUI messages, registered
 * in Awake and removed in OnDestroy, rebuild, close or prune the list. When the panel is opened
 * with a guide quest ID, it scrolls to that quest and shows guide hints.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using ZalvaNo;

/// <summary>
/// GuideTaskID comes from AFUIInit and stays -1 when no parameter is given.
/// </summary>
public class TaskController : AFUI
{
    public XmlDataParse _xmlDataParse;

    public Transform CloseButton;
    /// <summary>
    /// Borrowed from the mini task controller in Awake; when it stays null, GetTaskName skips its
    /// mini-panel match and GotoGetTask starts no quest.
    /// </summary>
    private TaskLabelData _TaskLabelData;

    public GameObject mNameTask;
    public GameObject mTitleText;
    public GameObject mNoTaskTips;

    public UILabel mNameLabel;
    public UILabel desciptLabel;

    public GameObject mTaskList;
    public GameObject mTaskDescribeList;
    public GameObject mTaskSelected;
    public GameObject mGetTaskButton;
    public GameObject mTaskTipsUp;
    public UIPanel mUIPanel;
    public GameObject mLine;
    public UIScrollBar mScroll;
    public RewardItem mRewardPrefab;

    public GameObject nameScrollbar;

    /// <summary>
    /// ID of the quest on display, set by onBtnDemoClicked or by the mini-panel match in
    /// GetTaskName, and read by ShowButton, FreshTask and onLinkClicked.
    /// </summary>
    public int mTaskID;
    /// <summary>
    /// Raw description of the quest on display; GotoGetTask parses it to find the matching
    /// mini-panel label.
    /// </summary>
    public string mTaskDesp = string.Empty;
    public static bool IsWaitForNewTask = false;

    /// <summary>
    /// List entries in display order after the sort in GetTaskName; FreshTask removes entries and
    /// lays out the rest again.
    /// </summary>
    private List<Task> AllTask = new List<Task>();
    /// <summary>
    /// Any value above 0 turns on guide hints and stops GetTaskName from selecting the first built
    /// entry early.
    /// </summary>
    private int GuideTaskID = -1;

    public GameObject arrowUp;
    public GameObject arrowDown;
    public UIGrid taskGrid;

    // 材料类型的任务
    private int[] materialIds = { 100, 102, 104, 105, 109, 122, 123, 126, 131, 132, 136, 137 };

    /// <summary>
    /// The parameter must be a boxed int; any other non-null type makes the unboxing cast throw
    /// InvalidCastException.
    /// </summary>
    public override void AFUIInit(System.Object param)
    {
        if (param != null)
        {
            GuideTaskID = (int)param;
        }
    }

    void Awake()
    {
        // The same two handlers are removed in OnDestroy, so the dispatcher keeps no handler of a
        // destroyed panel.
        MsgDispatch.AddListener(LocalMsgType.FRESHMINITASK, FreshTask);
        MsgDispatch.AddListener(LocalMsgType.UPDATETASKUI, OnUpdateTaskUi);
        if (Global.uiMsgReceive != null && Global.uiMsgReceive._MiniTaskController != null)
        {
            _TaskLabelData = Global.uiMsgReceive._MiniTaskController._TaskLabelData;
        }
        else
        {
            Global.AFDebug("TaskLabelData = null");
        }
    }
    void OnDestroy()
    {
        MsgDispatch.RemoveListener(LocalMsgType.FRESHMINITASK, FreshTask);
        MsgDispatch.RemoveListener(LocalMsgType.UPDATETASKUI, OnUpdateTaskUi);
        if (mTaskSelected != null)
        {
            // Stops any highlight tween started by onBtnDemoClicked before the object goes away.
            iTween.Stop(mTaskSelected);
        }
    }

    #region Delegates

    /// <summary>
    /// An int payload of 8 reruns Start for a full rebuild, 5 closes the panel, and anything above
    /// 99 is a quest ID whose entry is removed.
    /// </summary>
    private void FreshTask(object param)
    {
        // Only boxed ints are handled, so the MiniTaskParam that onBtnDemoClicked sends on this
        // same message does nothing here.
        if (param != null && param.GetType() == typeof(int))
        {
            int type = (int)param;
            if (type == 8)
            {
                this.Start();
            }
            else if (type == 5)
            {
                CloseTask();
            }
            else if (type > 99)
            {
                for (int i = 0; i < AllTask.Count; i++)
                {
                    if (AllTask[i] != null && AllTask[i].mTaskID == type)
                    {
                        GameObject.Destroy(AllTask[i].gameObject);
                        AllTask.RemoveAt(i);
                    }
                }
                // Lays out the remaining entries in 82.75-unit steps down from y 117.5; for
                // example, index 2 lands at 117.5 - 165.5 = -48.
                for (int i = 0; i < AllTask.Count; i++)
                {
                    if (AllTask[i] != null)
                    {
                        AllTask[i].transform.localPosition = new Vector3(66.3f, 117.5f - 82.75f * i, -2f);
                    }
                }
                // If the removed quest was the one on display, the first remaining non-null entry
                // is selected instead.
                if (mTaskID == type)
                {
                    for (int i = 0; i < AllTask.Count; i++)
                    {
                        if (AllTask[i] != null)
                        {
                            this.onBtnDemoClicked(AllTask[i].gameObject);
                            break;
                        }
                    }
                }
            }
        }
    }

    private void OnUpdateTaskUi(object param)
    {
        UpdateTaskUI();
    }

    #endregion Delegates

    // Use this for initialization
    private void Start()
    {
        mScroll.barSize = 0.118811f;
        mScroll.Velvovan_IsChange = true;
        HideElements();
        SetFields();
        GetTaskName();
        // ShowPanel runs 0.1 s later and waits another 0.1 s before SetUIPanelClip.
        Invoke("ShowPanel", 0.1f);
    }

    /// <summary>
    /// Must run before GetTaskName, which reads _xmlDataParse and desciptLabel.
    /// </summary>
    private void SetFields()
    {
        SetTaskControllerFields();
        setXmlDataParseFields();
    }

    private void SetTaskControllerFields()
    {
        _xmlDataParse = XmlDataParse.mInstance;
        desciptLabel = mTaskDescribeList.GetComponent<UILabel>();
    }

    private void setXmlDataParseFields()
    {
        // Gives the shared parser a reference back to this controller.
        _xmlDataParse.taskController = this;
    }

    /// <summary>
    /// Expects exactly two strings, a name and a description; it returns early when the panel is
    /// inactive, when the count is wrong or when the name differs from the quest on display.
    /// </summary>
    public void UpdateTaskDescript(string[] args)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (args.Length != 2)
        {
            return;
        }
        string name = args[0];
        string descript = args[1];

        // Compares against the full quest name that onBtnDemoClicked or GetTaskName put on
        // mNameLabel, not the shortened list text.
        if (mNameLabel.text == name)
        {
            SetTaskDesp(desciptLabel, descript, mTaskDescribeList);
        }
    }

    private void HideElements()
    {
        mTaskList.SetActive(false);
        mTaskSelected.SetActive(false);
        mTaskList.SetActive(false);
        mGetTaskButton.SetActive(false);
        mGetTaskButton.SetActive(false);
        mUIPanel.gameObject.SetActive(false);
    }

    private void ShowPanel()
    {
        mTaskList.SetActive(true);
        mTaskList.SetActive(true);
        mNoTaskTips.SetActive(false);

        // With no quests, the button, highlight and title are hidden and the empty-list tip is
        // shown.
        if (_xmlDataParse.mTaskCount == 0)
        {
            mGetTaskButton.SetActive(false);
            mTaskSelected.SetActive(false);
            mTitleText.SetActive(false);
            mNoTaskTips.SetActive(true);
        }
        Invoke("SetUIPanelClip", 0.1f);
    }

    public void CloseTask()
    {
        // Closing also ends any running guide, as GotoGetTask does.
        AFUIManager.GetInstance().Close("taskpanel");

        if (GuideTaskID > 0)//任务引导中
        {
            GuideTip.Instance.CloseGuide(false);
        }
    }

    /// <summary>
    /// Rebuilds every list entry from mTaskMap, sorts the entries, picks the selection and sets the
    /// scrollbar and guide hint.
    /// </summary>
    public void GetTaskName()
    {
        int i = 0;
        string firsttaskname = string.Empty;
        GameObject firsttaskgo = null;
        bool matchedMiniTask = false;

        // Destroys the entries from any earlier build before new ones are made.
        for (int j = 0; j < AllTask.Count; j++)
        {
            if (AllTask[j] != null)
            {
                GameObject.Destroy(AllTask[j].gameObject);
            }
        }
        AllTask.Clear();

        int guidetaskindex = -1;
        Task guidetask = null;

        foreach (TaskData taskData in _xmlDataParse.mTaskMap.Values)
        {
            // The counter i counts every instantiated entry, including any without a Task
            // component, and later drives the highlight, the scrollbar and the scroll fraction.
            GameObject taskprefab = GameObject.Instantiate(mNameTask);
            taskprefab.transform.parent = taskGrid.transform;
            taskprefab.transform.localScale = Vector3.one;
            taskprefab.transform.localPosition = new Vector3(66.3f, 117.5f - 82.75f * i, -2f);

            Task mytask = taskprefab.GetComponent<Task>();
            if (mytask != null)
            {
                mytask.SetTaskData(taskData.mDesp, taskData.mName, taskData.mTaskID, taskData.mState, taskData.mParam_1, taskData.mParam_2, taskData.mParam_3, taskData.mParam_4);
                string namestr = taskData.mName;
                // The list text is cut at the first space and the two status suffixes are removed;
                // for example "Foo Bar" becomes "Foo" before the coloured type tag is prepended.
                if (namestr.Contains(" "))
                {
                    namestr = namestr.Substring(0, namestr.IndexOf(" "));
                }
                namestr = namestr.Replace("(进行中)", string.Empty).Replace("(已完成)", string.Empty);

                mytask.mNameLabel.text = GetTaskType(taskData.mTaskID) + namestr;
                AllTask.Add(mytask);

                if (GuideTaskID > 0 && taskData.mTaskID == GuideTaskID)
                {
                    // Marks the guide quest as listed; the scroll fraction below takes its 1-based
                    // place after the sort over the count. For example, place 7 of 10 gives 0.7.
                    guidetaskindex = i + 1;
                    guidetask = mytask;
                }
            }
            UIButtonMessage tMessage = taskprefab.GetComponent<UIButtonMessage>();
            if (tMessage != null)
            {
                tMessage.target = this.gameObject;
            }

            GameObject miniTask = GameObject.Find("MiniTaskPanel");
            // When the mini panel exists, the quest whose description equals the first mini
            // label's text is shown and highlighted here.
            if (miniTask != null && _TaskLabelData != null && GetIDByDesc(_xmlDataParse.TaskLabels[0].text) == taskData.mTaskID)
            {
                firsttaskname = mytask.mName;

                _xmlDataParse.mTaskHtml = taskData.mDesp;
                SetTaskDesp(this.desciptLabel, _xmlDataParse.mTaskHtml, this.mTaskDescribeList);
                mNameLabel.text = _xmlDataParse.mTaskName = taskData.mName;
                // The highlight sits 23 units above the entry; the first entry at y 117.5 puts it
                // at 140.5.
                mTaskSelected.transform.localPosition = new Vector3(0f, taskprefab.transform.localPosition.y + 23f, -1f);
                mytask.SelectThis();

                matchedMiniTask = true;
                mTaskID = taskData.mTaskID;
                mTaskDesp = taskData.mDesp;
            }

            if (i == 0)
            {
                firsttaskgo = taskprefab;
            }
            i++;
        }

        // Sort puts main quest 150 first and material quests last; List.Sort is not stable, so
        // quests of one kind keep no fixed order.
        AllTask.Sort(SortLeftId);

        for (int j = 0; j < AllTask.Count; j++)
        {
            // After the sort, entries are renamed "01", "02" and so on in display order; with
            // "#00" the tenth is "10".
            AllTask[j].gameObject.name = (j + 1).ToString("#00");
        }
        taskGrid.Reposition();

        // The first built entry is selected only when no mini-panel match occurred and no guide is
        // running.
        if (!matchedMiniTask && firsttaskgo != null && GuideTaskID < 0)
        {
            this.onBtnDemoClicked(firsttaskgo);
        }
        // The highlight is hidden when exactly one entry was built.
        if (i == 1)
        {
            mTaskSelected.SetActive(false);
        }
        else
        {
            mTaskSelected.SetActive(true);
        }

        // Six or fewer entries need no scrollbar, so it is hidden.
        if (i <= 6)
        {
            nameScrollbar.SetActive(false);
            // The hidden bar keeps its value; the hint still points at the guide quest.
            if (guidetask != null)
            {
                StartCoroutine(DelayToSetScrollBar(nameScrollbar.GetComponent<UIScrollBar>().value, guidetask));
            }
        }
        else
        {
            nameScrollbar.SetActive(true);
            if (guidetaskindex != -1)
            {
                // The scroll fraction is the 1-based sorted place over the built count; the 3rd of
                // 8 gives 0.375.
                float value = (float)(AllTask.IndexOf(guidetask) + 1) / (float)i;
                StartCoroutine(DelayToSetScrollBar(value, guidetask));
            }
            else
            {
                StartCoroutine(DelayToSetScrollBar(0.0f, guidetask));
            }
        }

        // Passing true keeps ShowButton from showing the guide hint on this call.
        StartCoroutine(ShowButton(firsttaskname, true));
        // The first sorted entry is toggled on and selected last, so it becomes the quest on
        // display.
        if (AllTask.Count > 0)
        {
            AllTask[0].toggle.value = true;
            this.onBtnDemoClicked(AllTask[0].gameObject);
        }
    }

    /// <summary>
    /// Waits 0.3 s, sets the bar value, then frames the guide entry, passing this object, the
    /// method name onBtnDemoClicked and the entry to GuideTip.
    /// </summary>
    private IEnumerator DelayToSetScrollBar(float value, Task guideTask)
    {
        yield return new WaitForSeconds(0.3f);
        nameScrollbar.GetComponent<UIScrollBar>().value = value;
        if (guideTask != null)
        {
            GuideTip.Instance.ShowGuide(guideTask.transform, "kuang", 170, 70, 3, this.gameObject, "onBtnDemoClicked", guideTask.gameObject, "Click Task", 102, 3, true);
        }
    }

    /// <summary>
    /// Returns an NGUI colour-tagged prefix: a red tag for 150, a cyan tag for the listed IDs and a
    /// purple tag otherwise.
    /// </summary>
    private string GetTaskType(int taskid)
    {
        string taskType = string.Empty;
        if (taskid == 150)//主线任务
        {
            taskType = "[ff0000][主线][-] ";
        }
        else
        {
            switch (taskid)
            {
                // These are the same twelve IDs as materialIds, so the two lists must be changed
                // together.
                case 100:
                case 102:
                case 104:
                case 105:
                case 109:
                case 131:
                case 132:
                case 136:
                case 137:
                case 122:
                case 123:
                case 126:
                    taskType = "[00ffff][材料][-] ";
                    break;
                default:
                    taskType = "[b600ff][经验][-] ";
                    break;
            }
        }
        return taskType;
    }

    /// <summary>
    /// Comparer that puts 150 first and non-material IDs before material ones, and treats all other
    /// pairs as equal; 150 vs 100 gives -1 and 100 vs 200 gives 1.
    /// </summary>
    private int SortLeftId(Task left, Task right)
    {
        if (left.mTaskID == 150 && right.mTaskID != 150)
        {
            return -1;
        }
        else if (right.mTaskID == 150 && left.mTaskID != 150)
        {
            return 1;
        }
        else if (!IsMaterialId(left.mTaskID) && IsMaterialId(right.mTaskID))
        {
            return -1;
        }
        else if (IsMaterialId(left.mTaskID) && !IsMaterialId(right.mTaskID))
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Linear scan of materialIds.
    /// </summary>
    public bool IsMaterialId(int materialId)
    {
        for (int i = 0; i < materialIds.Length; i++)
        {
            if (materialIds[i] == materialId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the ID of the first quest whose description exactly equals the text, or -1 when
    /// there is no match or no map.
    /// </summary>
    private int GetIDByDesc(string desp)
    {
        if (_xmlDataParse != null && _xmlDataParse.mTaskMap != null)
        {
            foreach (TaskData taskData in _xmlDataParse.mTaskMap.Values)
            {
                if (taskData.mDesp == desp)
                {
                    return taskData.mTaskID;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Clears old reward items and shows the raw text first, so text that isn't JSON stays visible.
    /// Any exception thrown while parsing is swallowed, which leaves whatever was already set.
    /// </summary>
    private void SetTaskDesp(UILabel descLabel, string xml, GameObject descList)
    {
        ClearChildren(descList);
        descLabel.text = xml;
        if (!string.IsNullOrEmpty(xml))
        {
            try
            {
                JsonData data = JsonMapper.ToObject(xml);
                if (data != null && LoginController.JsonDataContainsKey(data, "taskdesp"))
                {
                    JsonData taskdesp = data["taskdesp"];
                    if (taskdesp != null)
                    {
                        if (LoginController.JsonDataContainsKey(taskdesp, "label"))
                        {
                            JsonData labels = taskdesp["label"];
                            if (labels != null && LoginController.JsonDataContainsKey(labels, "text"))
                            {
                                if (labels.IsArray)
                                {
                                    // With an array of labels, the text of the last label is used.
                                    JsonData label = labels[labels.Count - 1];
                                    descLabel.text = (string)label["text"];
                                }
                                else if (labels.IsObject)
                                {
                                    descLabel.text = (string)labels["text"];
                                }
                            }
                        }
                        if (LoginController.JsonDataContainsKey(taskdesp, "reward"))
                        {
                            JsonData rewards = taskdesp["reward"];
                            if (rewards != null)
                            {
                                for (int i = 0; i < rewards.Count; i++)
                                {
                                    JsonData reward = rewards[i];
                                    float posX = 0;
                                    float posY = 0;
                                    string spritename = string.Empty;
                                    string spritecomment = string.Empty;
                                    string spritedescript = string.Empty;

                                    if (LoginController.JsonDataContainsKey(reward, "img"))
                                    {
                                        // Image names get the "data/" prefix before they reach
                                        // RewardItem.
                                        spritename = "data/" + (string)reward["img"];
                                    }
                                    if (LoginController.JsonDataContainsKey(reward, "num"))
                                    {
                                        spritecomment = (string)reward["num"];
                                    }
                                    if (LoginController.JsonDataContainsKey(reward, "name"))
                                    {
                                        spritedescript = (string)reward["name"];
                                    }
                                    if (LoginController.JsonDataContainsKey(reward, "x"))
                                    {
                                        // x and y arrive as strings; a failed TryParse leaves the
                                        // position at 0.
                                        float.TryParse((string)reward["x"], out posX);
                                    }
                                    if (LoginController.JsonDataContainsKey(reward, "y"))
                                    {
                                        float.TryParse((string)reward["y"], out posY);
                                    }

                                    // An item is created for every reward, at (0,0) when no
                                    // coordinates are given, but its data is set only when the
                                    // image, count and name are all present.
                                    RewardItem rewardprefab = Instantiate(mRewardPrefab);
                                    rewardprefab.transform.parent = descList.transform;
                                    rewardprefab.transform.localScale = Vector3.one;
                                    rewardprefab.transform.localPosition = new Vector3(posX, posY, 0);
                                    if (!string.IsNullOrEmpty(spritename) && !string.IsNullOrEmpty(spritecomment) && !string.IsNullOrEmpty(spritedescript))
                                        rewardprefab.AutoSetData(spritename, spritedescript, spritecomment);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }

    private void ClearChildren(GameObject go)
    {
        // Unity's Destroy takes effect at the end of the frame, so iterating the transform while
        // destroying is allowed.
        foreach (Transform tran in go.transform)
        {
            GameObject.Destroy(tran.gameObject);
        }
    }

    /// <summary>
    /// Closes the panel, then starts the quest whose mini-panel label equals the parsed description
    /// of the quest on display.
    /// </summary>
    public void GotoGetTask()
    {
        AFUIManager.GetInstance().Close("taskpanel");
        if (_TaskLabelData != null)
        {
            foreach (UILabel task in _TaskLabelData.tasklabels)
            {
                string taskname = _TaskLabelData.ReplaceCLRF(_TaskLabelData.ParseXML(mTaskDesp));
                if (task.text == taskname)
                {
                    _xmlDataParse.StartToGetTask(taskname);
                    break;
                }
            }
        }

        if (GuideTaskID > 0)//任务引导中
        {
            GuideTip.Instance.CloseGuide(false);
        }
    }

    public void UpdateTaskUI()
    {
        // Every child except "0_TaskSelected" is destroyed before the rebuild.
        foreach (Transform item in mTaskList.transform)
        {
            if (item.name != "0_TaskSelected")
            {
                GameObject.Destroy(item.gameObject);
            }
        }
        GetTaskName();
    }

    private void OnDescLabelClick()
    {
        // NGUI returns the target of the [url=...] link under the last touch, and the link is
        // handed to ParseLinkText.
        string url = desciptLabel.GetUrlAtPosition(UICamera.lastWorldPosition);
        if (!string.IsNullOrEmpty(url))
        {
            _xmlDataParse.ParseLinkText(url, string.Empty, false, 0, false);
        }
    }

    private void SetUIPanelClip()
    {
        // Uses a fixed position and clip region, and resets clipOffset so any earlier scroll
        // offset is dropped.
        mUIPanel.transform.localPosition = new Vector3(-29f, -385.5f, -2f);
        mUIPanel.baseClipRegion = new Vector4(227f, 240f, 654.5f, 280f);
        mUIPanel.clipOffset = Vector2.zero;
        mUIPanel.gameObject.SetActive(true);
        // Called after the text changes so the clickable collider matches the label.
        desciptLabel.ResizeCollider();
    }

    /// <summary>
    /// Receives clicks from entries through the UIButtonMessage targets set in GetTaskName, and is
    /// also called directly to select an entry.
    /// </summary>
    public void onBtnDemoClicked(GameObject sender)
    {
        DisplayMap.mIsCollecting = false;
        mTaskSelected.SetActive(true);
        SetUIPanelClip();
        Task selecttask = sender.GetComponent<Task>();

        if (selecttask != null && desciptLabel.text != null)
        {
            
            _xmlDataParse.mTaskHtml = selecttask.mDesp;
            SetTaskDesp(this.desciptLabel, _xmlDataParse.mTaskHtml, this.mTaskDescribeList);
            mNameLabel.text = selecttask.mName;

            // The highlight moves to 23 units above the entry over 0.5 s; the previous tween is
            // stopped first so two tweens don't run on it at once.
            Vector3 position = new Vector3(0f, sender.transform.localPosition.y + 23f, -1f);
            iTween.Stop(mTaskSelected);
            iTween.MoveTo(mTaskSelected, iTween.Hash("position", position, "time", 0.5, "islocal", true, "easetype", "easeOutCubic"));

            StartCoroutine(ShowButton(selecttask.mName, false));

            mTaskID = selecttask.mTaskID;
            mTaskDesp = selecttask.mDesp;

            MiniTaskParam taskparam = new MiniTaskParam();
            taskparam.TaskID = selecttask.mTaskID;
            taskparam.TaskDesp = this.desciptLabel.text;
            taskparam.AutoDoTask = false;
            // Tells listeners which quest is on display; the shown description is the parsed label
            // text, not the raw JSON.
            MsgDispatch.SendMsg(LocalMsgType.FRESHMINITASK, taskparam, false);
        }
    }

    /// <summary>
    /// After 0.2 s, the button is shown if the description contains a link. It is hidden for the
    /// two name keywords, and forced on for quest 150 in state 1301 or 1303 and for quest 108.
    /// </summary>
    private IEnumerator ShowButton(string task_name, bool auto = false)
    {
        yield return new WaitForSeconds(0.2f);
        bool showflag = false;
        if (desciptLabel.text.Contains("[/url]"))
        {
            showflag = true;
        }
        mGetTaskButton.SetActive(showflag);

        if (task_name.Contains("每日玩法") || task_name.Contains("武器栏强化"))//每日玩法，武器强化，不存在任务
        {
            mGetTaskButton.SetActive(false);
        }
        if (mTaskID == 150 && _xmlDataParse.mTaskMap.ContainsKey(mTaskID))//主线任务,要检查自身状态
        {
            if (_xmlDataParse.mTaskMap[mTaskID].mState == 1301
                || _xmlDataParse.mTaskMap[mTaskID].mState == 1303)//可以提交任务
            {
                mGetTaskButton.SetActive(true);
            }
        }
        else if (mTaskID == 108)//主线副本可以进入
        {
            mGetTaskButton.SetActive(true);
        }

        // Guide hints appear only when a selection of the guide quest calls this: they frame the
        // button when it is visible, otherwise the close button.
        if (!auto && mTaskID == GuideTaskID)
        {
            if (mGetTaskButton.activeSelf)
            {
                GuideTip.Instance.ShowGuide(mGetTaskButton.transform, "kuang", 170, 70, 0, this.gameObject, "GotoGetTask", null, "Click Task", 102, 3, true);
            }
            else
            {
                GuideTip.Instance.ShowGuide(CloseButton.transform, "yuan", 72, 72, 1, this.gameObject, "CloseTask", null, "Nhấn đóng", 99, 0, true);
            }
        }
    }

    /// <summary>
    /// The panel stays open only when quest 150 is on display and is in state 1303; every other
    /// link click closes it.
    /// </summary>
    public void onLinkClicked(GameObject sender)
    {
        if (_xmlDataParse.mTaskMap.ContainsKey(150) && mTaskID == 150 && _xmlDataParse.mTaskMap[150].mState == 1303)//当前选中任务为主线任务,且为可提交状态
        {
            return;
        }
        AFUIManager.GetInstance().Close("taskpanel");
    }

    private void PlaySound()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// Each arrow hides near its end of the scroll range; a value of 0.05 hides the up arrow and
    /// shows the down arrow, and 0.5 shows both.
    /// </summary>
    public void OnSliderChanged()
    {
        arrowUp.SetActive(mScroll.value >= 0.1f);
        arrowDown.SetActive(mScroll.value <= 0.9f);
    }
}
