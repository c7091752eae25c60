using UnityEngine;
using ZalvaNo;

/// <summary>
/// The HUD quest tracker ("MiniTaskPanel"): its three quest lines are the lines of its
/// TaskLabelData. A quest chosen in the quest panel (32809 with a MiniTaskParam) goes to the first
/// line, and is done when the param asks for it.
/// </summary>
public class MiniTaskController : MonoBehaviour
{
    public static MiniTaskController Instance;
    public TaskLabelData _TaskLabelData;

    void Awake()
    {
        Instance = this;
        if (Global.uiMsgReceive != null)
        {
            Global.uiMsgReceive._MiniTaskController = this;
        }
        _TaskLabelData._xmlDataParse = XmlDataParse.mInstance;
        XmlDataParse.mInstance.TaskLabels = _TaskLabelData.tasklabels;
        MsgDispatch.AddListener(LocalMsgType.FRESHMINITASK, FreshMiniTask);
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener(LocalMsgType.FRESHMINITASK, FreshMiniTask);
    }

    private void FreshMiniTask(object param)
    {
        MiniTaskParam task = param as MiniTaskParam;
        if (task != null)
        {
            _TaskLabelData.Init(GetTaskLabel0().gameObject, task.TaskDesp, task.TaskID, task.AutoDoTask);
        }
    }

    public UILabel GetTaskLabel0()
    {
        return _TaskLabelData.tasklabels[0];
    }

    public UILabel GetTaskLabel1()
    {
        return _TaskLabelData.tasklabels[1];
    }

    public UILabel GetTaskLabel2()
    {
        return _TaskLabelData.tasklabels[2];
    }
}
