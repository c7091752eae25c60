/*
 * One clickable row of the obtain list: Init shows the first two underscore fields and keeps the
 * text inside the trailing angle brackets as a link, which OnClick hands to the XML link parser
 * after notifying the panel.
 */
using UnityEngine;

public class EquipObtainWayRow : MonoBehaviour {
    public UILabel labelLeft;
    public UILabel labelMid;
    private XmlDataParse xmlDataParse;
    private string eventText;
    public UIDragScrollView dragView;
    private EquipObtainWayPanel panel;

    public void Init(string content) {
        xmlDataParse = XmlDataParse.mInstance;
        // Content must contain '<'; for "a_b<go>" the link text is "go", taken after the '<' and
        // dropping the final character.
        int pos = content.IndexOf("<");
        string eventTemp = content.Substring(pos);
        eventText = eventTemp.Substring(1, eventTemp.Length - 2);
        string[] contents = content.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
        string leftStr = contents[0];
        string midStr = contents[1];
        ShowLabel(leftStr, midStr);
    }

    public void SetDragView(UIScrollView view) {
        dragView.scrollView = view;
    }

    public void SetEquipObtainWayPanel(EquipObtainWayPanel panel) {
        this.panel = panel;
    }

    private void ShowLabel(string leftStr, string midStr) {
        labelLeft.text = leftStr;
        labelMid.text = midStr;
    }

    /// <summary>
    /// SetEquipObtainWayPanel must have been called first, since the panel is used before the link
    /// is parsed.
    /// </summary>
    public void OnClick() {
        panel.ClickRow();
        xmlDataParse.ParseLinkText(eventText, string.Empty, false, 0, false);
    }
}
