using UnityEngine;

/// <summary>
/// The top strip of the activity window: the type's top line from the server ("text[#event_msg_state]",
/// the optional part a claim button) and the activity's countdown in mTimeCountLabel.
/// </summary>
public class KFTopController : MonoBehaviour
{
    public UILabel mParamLabel;
    public UILabel mTimeCountLabel;
    public UISprite mButton;
    public int TimeCount;

    private string mEvent = string.Empty;
    private string mMsg = string.Empty;

    public void SetParam(string type, string msg)
    {
        string[] s = msg.Split('#');
        mParamLabel.text = s[0];
        mButton.gameObject.SetActive(false);
        if (s.Length > 1)
        {
            string[] b = s[1].Split('_');
            mEvent = b[0];
            mMsg = b[1];
            SetButton(b[2]);
        }
    }

    public void ClearParam()
    {
        CancelInvoke("CountDown");
        mParamLabel.text = mTimeCountLabel.text = string.Empty;
        mEvent = mMsg = string.Empty;
        mButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows TimeCount seconds as days and time and counts it down once a second.
    /// </summary>
    public void SetTimeCount()
    {
        CancelInvoke("CountDown");
        InvokeRepeating("CountDown", 0f, 1f);
    }

    void CountDown()
    {
        if (TimeCount < 0)
        {
            CancelInvoke("CountDown");
            return;
        }
        int d = TimeCount / 86400, h = TimeCount % 86400 / 3600, m = TimeCount % 3600 / 60, sec = TimeCount % 60;
        mTimeCountLabel.text = "剩余时间：" + d + "天" + h.ToString("00") + ":" + m.ToString("00") + ":" + sec.ToString("00");
        TimeCount--;
    }

    /// <summary>
    /// A claim reply "event_msg[_remaining]": the top button of that event and msg is claimed.
    /// </summary>
    public void FreshButton(string msg)
    {
        string[] s = msg.Split('_');
        if (s.Length > 1 && s[0] == mEvent && s[1] == mMsg)
            SetButton("O");
    }

    void SetButton(string state)
    {
        mButton.gameObject.SetActive(state == "E" || state == "D");
        mButton.spriteName = state == "E" ? "lvanniu" : "huianniu";
    }

    public void LingQu()
    {
        Global.mInterClient.IconTalk(mEvent, string.Empty, mMsg);
    }
}
