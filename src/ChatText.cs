using System.Collections;
using UnityEngine;

/// <summary>
/// One line of the chat window: a label with the line's text. Clicking it runs its link
/// (a name, an item or a position) through the chat window.
/// </summary>
public class ChatText : MonoBehaviour
{
    public UILabel label;
    private Chat mChat;

    public void init(Chat chat, int fontSize, int width, int type, string text, bool showFace)
    {
        this.mChat = chat;
        if (this.label == null) this.label = this.GetComponent<UILabel>();
        this.label.fontSize = fontSize;
        this.label.width = width;
        this.label.text = text;
        this.label.height = this.RealHeight();
    }

    /// <summary>
    /// Height of the line: one font height per text line.
    /// </summary>
    public int RealHeight()
    {
        return this.label.fontSize * (this.label.text.Split('\n').Length);
    }

    public void UpdateCollider2()
    {
        BoxCollider box = this.GetComponent<BoxCollider>();
        if (box != null)
        {
            box.size = new Vector3(this.label.width, this.RealHeight(), 0);
            box.center = new Vector3(this.label.width / 2f, -this.RealHeight() / 2f, 0);
        }
    }

    /// <summary>
    /// After a frame, places this line on top of the given one.
    /// </summary>
    public IEnumerator AppendAttachChatTextTop(ChatText below)
    {
        yield return null;
        if (below != null)
        {
            Vector3 p = below.transform.localPosition;
            this.transform.localPosition = new Vector3(p.x, p.y + this.RealHeight(), p.z);
        }
    }

    /// <summary>
    /// Runs the link under the touch.
    /// </summary>
    void OnClick()
    {
        string link = this.label.GetUrlAtPosition(UICamera.lastWorldPosition);
        if (link != null && this.mChat != null)
        {
            this.mChat.HadleLink(link, this);
        }
    }
}
