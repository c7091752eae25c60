using UnityEngine;

/// <summary>
/// One reward row of the activity window: "typeidxcount_typeidxcount#text_event_msg_state[_count]".
/// State E can be claimed, D not yet, O is claimed; count is how many times it still can be.
/// The claim button sends the row's event and msg.
/// </summary>
public class KaiFuDragObj : MonoBehaviour
{
    public string mType = string.Empty;
    public string ButtonEvent = string.Empty;
    public string ButtonMSG = string.Empty;
    public UILabel DescLabel;
    public UILabel NumLabel;
    public UILabel LQButtonFont;
    public UISprite LQButtonBG;
    public GameObject NumObj;
    public GameObject YLQ;
    public ButtonEffect mEffect;
    public Transform ItemTran;
    public GameObject ItemPrefab;

    public void SetData(string row, string param)
    {
        string[] s = row.Split('#');
        AddItems(s[0], ItemPrefab, ItemTran);

        string[] b = s[1].Split('_');
        DescLabel.text = b[0];
        ButtonEvent = b[1];
        ButtonMSG = b[2];
        NumObj.SetActive(b.Length > 4);
        NumLabel.text = b.Length > 4 ? b[4] : string.Empty;
        YLQ.SetActive(b[3] == "O");
        LQButtonBG.gameObject.SetActive(b[3] != "O");
        LQButtonBG.spriteName = b[3] == "E" ? "lvanniu" : "huianniu";
        LQButtonFont.color = b[3] == "E" ? Color.white : Color.gray;
        mEffect.SetActive(b[3] == "E");
    }

    /// <summary>One reward cell of prefab under parent for each "typeidxcount" of items ("_" between them).</summary>
    public static void AddItems(string items, GameObject prefab, Transform parent)
    {
        string[] list = items.Split('_');
        for (int i = 0; i < list.Length; i++)
        {
            if (string.IsNullOrEmpty(list[i]))
                continue;
            GameObject go = (GameObject)Instantiate(prefab);
            go.transform.parent = parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(i * 110, 0);
            int type;
            int.TryParse(list[i].Split('x')[0], out type);
            go.name = type.ToString();
            go.GetComponent<RewardItem>().AutoSetData(type, list[i].Split('x')[1]);
        }
    }

    public void LingQu()
    {
        Global.OpenCloseSound();
        Global.mInterClient.IconTalk(ButtonEvent, string.Empty, ButtonMSG);
    }
}
