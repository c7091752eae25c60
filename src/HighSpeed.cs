using UnityEngine;

/// <summary>
/// The quick-phrase panel of the chat window. Each child with a label is a phrase button
/// that adds its text to the chat input; the child "close" closes the panel.
/// </summary>
public class HighSpeed : MonoBehaviour
{
    private Chat mChat;

    public void Init(Chat chat)
    {
        this.mChat = chat;
        foreach (Transform child in this.transform)
        {
            if (child.name == "close")
            {
                UIEventListener.Get(child.gameObject).onClick = go => this.mChat.CloseHighSpeed();
                continue;
            }
            UILabel label = child.GetComponent<UILabel>();
            if (label != null)
            {
                UIEventListener.Get(child.gameObject).onClick = go => this.mChat.HighSpeedTalk(label.text);
            }
        }
    }
}
