using UnityEngine;

/// <summary>
/// One offer row of the offers list: "typeidxcount_typeidxcount#text_event_msg_state", state E
/// can be claimed, O is claimed. The claim button sends the row's event and msg; the reply's flag
/// (RefreshButton) is how many times the offer still can be claimed.
/// </summary>
public class DBTHObj : MonoBehaviour
{
    public string ButtonEvent = string.Empty;
    public string ButtonMSG = string.Empty;
    public UILabel DescLabel;
    public UISprite LQButtonBG;
    public GameObject YLQ;
    public Transform ItemTran;
    public GameObject ItemPrefab;

    public void SetData(string row)
    {
        string[] s = row.Split('#');
        KaiFuDragObj.AddItems(s[0], ItemPrefab, ItemTran);
        string[] b = s[1].Split('_');
        DescLabel.text = b[0];
        ButtonEvent = b[1];
        ButtonMSG = b[2];
        RefreshButton(b[3] == "O" ? 0 : 1);
    }

    public void RefreshButton(int flag)
    {
        YLQ.SetActive(flag <= 0);
        LQButtonBG.gameObject.SetActive(flag > 0);
    }

    public void LingQu()
    {
        Global.OpenCloseSound();
        Global.mInterClient.IconTalk(ButtonEvent, string.Empty, ButtonMSG);
    }
}
