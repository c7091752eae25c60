using UnityEngine;

/// <summary>
/// One left button of the activity window, from a field of the server's list: "label_Local" opens
/// the local page of that label, "label_event_msg[_count]" asks the server for the event's page;
/// count is the number of rewards waiting, shown on the button.
/// </summary>
public class KaiFuButton : MonoBehaviour
{
    public KaiFuHuoDong mTarget;
    public UILabel ButtonFont;
    public UILabel NumLabel;
    public GameObject NumObj;
    public string ButtonName = string.Empty;
    public string ButtonMSG = string.Empty;

    private int mIndex;
    private int mNum;

    public void SetButton(int index, string param)
    {
        mIndex = index;
        string[] s = param.Split('_');
        ButtonFont.text = s[0];
        ButtonName = s.Length > 1 ? s[1] : string.Empty;
        ButtonMSG = s.Length > 2 ? s[2] : string.Empty;
        if (s.Length > 3)
            int.TryParse(s[3], out mNum);
        ShowNum();
    }

    public void Button_Click()
    {
        mTarget.SelectButton = mIndex;
        if (ButtonName == "Local")
            mTarget.LocalButton_Click(ButtonFont.text);
        else
            Global.mInterClient.IconTalk(ButtonName, string.Empty, ButtonMSG);
    }

    /// <summary>
    /// A reward of this button's page was claimed: one fewer waits.
    /// </summary>
    public void RefreshNum()
    {
        if (mNum > 0)
            mNum--;
        ShowNum();
    }

    void ShowNum()
    {
        NumLabel.text = mNum.ToString();
        NumObj.SetActive(mNum > 0);
    }
}
