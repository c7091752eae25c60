using UnityEngine;

/// <summary>
/// The shared confirm window (prefab UI/PubConfirmWindow under the UI root): shows a
/// ConfirmWindowParam sent as message 32879 and hands the player's answer to its clickbutton.
/// </summary>
public class PubConfirmWindow : MonoBehaviour
{
    public UILabel Title;
    public UILabel Text;
    public UILabel EnterLabel;
    public UILabel CloseLabel;

    static PubConfirmWindow mInstance;
    ConfirmWindowParam mParam;

    /// <summary>The listener of LocalMsgType.PUBCONFIRMWINDOWS.</summary>
    public static void Open(object param)
    {
        if (mInstance == null)
        {
            GameObject go = Instantiate(Resources.Load("UI/PubConfirmWindow", typeof(GameObject))) as GameObject;
            go.name = "PubConfirmWindow";
            go.transform.parent = Global.mUIReceive.transform;
            go.transform.localScale = Vector3.one;
            mInstance = go.GetComponent<PubConfirmWindow>();
        }
        mInstance.Show((ConfirmWindowParam)param);
    }

    void Show(ConfirmWindowParam param)
    {
        mParam = param;
        Title.text = param.windowTitle;
        Text.text = param.text;
        EnterLabel.text = param.enterTitle;
        CloseLabel.text = param.closeTitle;
        gameObject.SetActive(true);
    }

    public void OnEnterClick()
    {
        Answer(true);
    }

    public void OnCloseClick()
    {
        Answer(false);
    }

    void Answer(bool ok)
    {
        ConfirmWindowParam param = mParam;
        mParam = null;
        gameObject.SetActive(false);
        if (param != null && param.clickbutton != null)
            param.clickbutton(ok);
    }
}
