using UnityEngine;

/// <summary>
/// One row of the quest panel: the quest it shows, its name label and its toggle. A click on the
/// row reaches the panel through the row's UIButtonMessage.
/// </summary>
public class Task : MonoBehaviour
{
    public UILabel mNameLabel;
    public UIToggle toggle;

    public string mName = string.Empty;
    public string mDesp = string.Empty;
    public int mTaskID;
    public int mState;
    public int mParam_1;
    public int mParam_2;
    public int mParam_3;
    public int mParam_4;

    public void SetTaskData(string desp, string name, int id, int state, int param1, int param2, int param3, int param4)
    {
        mDesp = desp;
        mName = name;
        mTaskID = id;
        mState = state;
        mParam_1 = param1;
        mParam_2 = param2;
        mParam_3 = param3;
        mParam_4 = param4;
    }

    public void SelectThis()
    {
        toggle.value = true;
    }
}
