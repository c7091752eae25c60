/*
 * Fills the tracker's task lines with descriptions from XmlDataParse.mTaskMap. CurShowTask maps
 * each shown task id to its label, so a task is not shown on two lines. Init writes one
 * description, can auto-start the first task, then refills a neighbouring line with a different
 * task. ParseXML pulls the display text out of the JSON description and sets isDoAfterRecieve,
 * which DoTask reads, so the order of these calls matters. ShowNewTask fills empty lines,
 * DoingTaskIsOver clears and refills a finished task's line, and ClearTask empties all lines; the
 * mtexiao effect follows the clicked or first label.
 */
using System.Collections.Generic;
using ZalvaNo;
using UnityEngine;
using LitJson;

public class TaskLabelData : MonoBehaviour
{
    public XmlDataParse _xmlDataParse;
    public GameObject mtexiao;
    public List<UILabel> tasklabels;
    /// <summary>
    /// Holds the "doing" flag of the most recent ParseXML call, not of any particular label.
    /// </summary>
    private bool isDoAfterRecieve = false;

    /// <summary>
    /// Task id to the label showing it. InsertData keeps each label under at most one id.
    /// </summary>
    private Dictionary<int, UILabel> CurShowTask = new Dictionary<int, UILabel>();


    /// <summary>
    /// Puts the effect on the first line, and hides it when that line has no text.
    /// </summary>
    private void ResetEffectPos()
    {
        EffectPositionControl(tasklabels[0]);
        if (string.IsNullOrEmpty(tasklabels[0].text))
        {
            mtexiao.SetActive(false);
        }
        else
        {
            mtexiao.SetActive(true);
        }

    }

    /// <summary>
    /// Sends the clicked label's text to XmlDataParse.StartToGetTask and moves the effect to that
    /// label. Empty or non-label objects are ignored.
    /// </summary>
    public void StartToGetTask(GameObject go)
    {
        if (go == null) return;

        UILabel UIL = go.GetComponent<UILabel>();
        if (UIL == null || string.IsNullOrEmpty(UIL.text)) return;

        _xmlDataParse.StartToGetTask(UIL.text);
        EffectPositionControl(UIL);
    }


    public void EffectPositionControl(UILabel label)
    {
        if (label != null && mtexiao != null)
        {
            mtexiao.transform.parent = label.transform;
            // The effect sits 144 units right of the label's origin.
            mtexiao.transform.localPosition = new Vector3(144, 0, 0);
        }
    }

    /// <summary>
    /// An empty or missing taskDesc only repositions the effect, and the label is left as it is.
    /// </summary>
    public void Init(GameObject leftTaskGo, string taskDesc, int id, bool autoDoTask = true, int state = (int)TaskState.TASK_STATE_NULL)
    {
        if (string.IsNullOrEmpty(taskDesc))
        {
            //当面板没有任务时,此时仅做相应调整
            ResetEffectPos();
            return;
        }

        UILabel label = leftTaskGo.GetComponent<UILabel>();
        if (label != null)
        {
            InsertData(label, taskDesc, id);
        }
        

        // DoTask must run between InsertData and SetAnotherLabel, because SetAnotherLabel parses
        // again and overwrites isDoAfterRecieve.
        if (autoDoTask)
        {
            DoTask();
        }
        if (label != null)
        {
            SetAnotherLabel(label, taskDesc, id);
        }
    }

    private void DoTask()
    {

        // Auto-runs the first listed task only when the description just inserted had
        // "doing":"true" and this is not the first open.
        if (isDoAfterRecieve && !XmlDataParse.mIsFirstOpenTask)
        {
            StartToGetTask(_xmlDataParse.TaskLabels[0].gameObject);
        }
    }

    private void ClearNowTask(UILabel label)
    {
        // Breaks right after Remove, so the enumeration is not continued after the dictionary
        // changes.
        foreach (int i in CurShowTask.Keys)
        {
            if (CurShowTask[i] == label)
            {
                CurShowTask.Remove(i);
                break;
            }
        }
    }


    private void InsertData(UILabel label, string xml, int id)
    {
        // Drops the mapping of the task this label showed before, so one label is never listed
        // under two ids.
        if (!string.IsNullOrEmpty(label.text))
        {
            ClearNowTask(label);
        }

        string taskStr = ParseXML(xml);

        taskStr = ReplaceCLRF(taskStr);
        label.text = taskStr;
        // If the id was already mapped to another label, it is repointed here, and that other
        // label keeps its old text.
        if (!CurShowTask.ContainsKey(id))
        {
            CurShowTask.Add(id, label);
        }
        else
        {
            CurShowTask[id] = label;
        }
    }

    /// <summary>
    /// 更新另一个按钮，
    /// </summary>
    private void SetAnotherLabel(UILabel clickedlabel, string taskdesp, int taskid)
    {
        // The first label other than the clicked one that is empty or shows the same task is
        // refilled with one other task.
        foreach (UILabel label in tasklabels)
        {
            if (label != clickedlabel)
            {
                string current = label.text;
                // Both sides are compared with spaces, newlines, carriage returns and tabs
                // removed, so a difference only in line breaks still counts as the same task.
                current = RemoveSNRT(current);

                string temp = ParseXML(taskdesp);
                temp = ReplaceCLRF(temp);
                temp = RemoveSNRT(temp);


                if (string.IsNullOrEmpty(current) || (current.Equals(temp)))
                {
                    foreach (TaskData data in _xmlDataParse.mTaskMap.Values)
                    {
                        // The neighbour takes the first task that no line shows yet.
                        if (data.mTaskID != taskid && !CurShowTask.ContainsKey(data.mTaskID))
                        {
                            InsertData(label, data.mDesp, data.mTaskID);
                            break;
                        }

                    }
                    break;
                }
            }
        }
    }


    /// <summary>
    /// 把第二个换行符替换为空格，控制第二行显示不要超出范围
    /// </summary>
    public string ReplaceCLRF(string str)
    {
        List<int> arr = new List<int>();
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] == '\n')
                arr.Add(i);
        }

        if (arr.Count < 2)
            return str;

        int pos = arr[1];
        return str.Substring(0, pos) + "          " + str.Substring(pos + 1);
    }
    private string RemoveSNRT(string temp)
    {
        return temp.Replace(" ", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty);
    }
      
    /// <summary>
    /// Returns taskdesp.label.text, taking the first element if label is an array. On a parse error
    /// or a missing key, it returns the input unchanged. As a side effect it sets isDoAfterRecieve
    /// to whether this description has "doing":"true".
    /// </summary>
    public string ParseXML(string xml)
    {
        // Reset first, so input that is empty or not JSON leaves the flag false.
        isDoAfterRecieve = false;
        if (!string.IsNullOrEmpty(xml))
        {
            try
            {
                JsonData jd = JsonMapper.ToObject(xml);
                if (jd != null && LoginController.JsonDataContainsKey(jd, "taskdesp"))
                {
                    JsonData temp = jd["taskdesp"];
                    if (temp != null && LoginController.JsonDataContainsKey(temp, "doing"))
                    {
                        switch ((string)temp["doing"])
                        {
                            case "true":
                                isDoAfterRecieve = true;
                                break;
                            default:
                                isDoAfterRecieve = false;
                                break;
                        }
                    }

                    if (temp != null && LoginController.JsonDataContainsKey(temp, "label"))
                    {
                        JsonData label = temp["label"];
                        if (label != null && LoginController.JsonDataContainsKey(label, "text"))
                        {
                            if (label.IsArray)
                            {
                                JsonData subjd = label[0];
                                xml = (string)subjd["text"];
                            }
                            else if (label.IsObject)
                            {
                                xml = (string)label["text"];
                            }
                        }
                    }

                }

            }
            catch (System.Exception e)
            {
                // Parse errors are logged, and the input string is returned as it came in.
                Global.AFDebug(e.Message);
            }
        }

        return xml;
    }

    /// <summary>
    /// 刷新line，显示新的任务
    /// </summary>
    public void ShowNewTask()
    {
        if (_xmlDataParse != null && _xmlDataParse.mTaskMap != null)
        {

            // The id list is snapshotted once, and each id already in CurShowTask is skipped.
            List<int> keys = new List<int>(_xmlDataParse.mTaskMap.Keys);
            for (int i = 0; i < tasklabels.Count; i++)
            {
                if (string.IsNullOrEmpty(tasklabels[i].text))
                {
                    for (int j = 0; j < keys.Count; j++)
                    {

                        int id = keys[j];

                        bool havesame = false;
                        foreach (int k in CurShowTask.Keys)
                        {
                            if (k == id)
                            {
                                havesame = true;
                                break;
                            }
                        }
                        if (havesame)
                        {
                            continue;
                        }



                        string xml = _xmlDataParse.mTaskMap[id].mDesp;

                        // Dialog tasks go to MiniTaskController's label 0, the listed collect-type
                        // tasks to label 2, and all others to label 1. Each needs more than two
                        // task labels. The inner loop does not stop after an Init, so a later
                        // unshown id routed to the same label replaces the earlier one there.
                        switch (id)
                        {
                            case (int)TaskType.TASK_DIALOG:
                                if (MiniTaskController.Instance != null && tasklabels.Count > 2)
                                {
                                    Init(MiniTaskController.Instance.GetTaskLabel0().gameObject, xml, id);
                                }
                                break;
                            case (int)TaskType.TASK_COLLECT:
                            case (int)TaskType.TASK_DELIVER:
                            case (int)TaskType.TASK_CHAT:
                            case (int)TaskType.TASK_KILL:
                            case (int)TaskType.TASK_BONFIRE:
                            case (int)TaskType.TASK_INTERTAIN:
                            case (int)TaskType.TASK_PROTECT:
                            case (int)TaskType.TASK_SENDMAIL:
                            case (int)TaskType.TASK_SEEKEVIL:
                            case (int)TaskType.TASK_JBJBXC:
                            case (int)TaskType.TASK_XSXZSHX:
                            case (int)TaskType.TASK_SLSCX:
                                if (MiniTaskController.Instance != null && tasklabels.Count > 2)
                                {

                                    Init(MiniTaskController.Instance.GetTaskLabel2().gameObject, xml, id);
                                }
                                break;
                            default:
                                if (MiniTaskController.Instance != null && tasklabels.Count > 2)
                                {
                                    Init(MiniTaskController.Instance.GetTaskLabel1().gameObject, xml, id);
                                }
                                break;

                        }



                    }
                }
            }
        }
    }

    public void DoingTaskIsOver(int id)
    {
        //在做的任务完结后，用另一个仍然未显示出来的任务替换
        UILabel cur = null;
        if (CurShowTask != null)
        {
            // Breaks right after Remove, so the enumeration is not continued after the dictionary
            // changes.
            foreach (int i in CurShowTask.Keys)
            {
                if (i == id)
                {
                    CurShowTask[i].text = string.Empty;
                    cur = CurShowTask[i];
                    CurShowTask.Remove(i);
                    break;
                }
            }
        }

        if (cur == null)
        {
            return;
        }


        if (_xmlDataParse != null && _xmlDataParse.mTaskMap != null)
        {
            // The freed line takes the first task in map order that is not shown and has a
            // non-empty description. Init then handles its text, auto-start and neighbour.
            foreach (int i in _xmlDataParse.mTaskMap.Keys)
            {
                if (!CurShowTask.ContainsKey(i))
                {
                    string xml = _xmlDataParse.mTaskMap[i].mDesp;
                    if (!string.IsNullOrEmpty(xml))
                    {
                        Init(cur.gameObject, xml, i);
                        return;
                    }
                    else
                    {
                        // An empty description clears the line again and the scan goes on to the
                        // next id.
                        cur.text = string.Empty;
                    }
                }
            }
        }

        // Reached only when no replacement was found, so the effect is moved to the first line and
        // hidden if that line is empty.
        ResetEffectPos();
    }

   
   
    public void ClearTask()
    {
        foreach (UILabel label in tasklabels)
        {
            label.text = string.Empty;
        }
        // Clearing the map along with the labels lets ShowNewTask and SetAnotherLabel offer every
        // task again.
        CurShowTask.Clear();
    }
}
