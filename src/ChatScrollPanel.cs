/*
 * Keeps the line objects of the chat list and rebuilds them on request. Init finds the owning Chat
 * up the parent chain and empties the list. Show and ShowAll empty it and refill it for one
 * channel or for all. Add appends one message only when its channel is on screen. AddLine builds
 * each line's text from the channel colour and name, then places it just below the previous line
 * by that line's height, so lines stack downward from y 0.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The scrolled message list of the chat window. It shows the lines of one channel, or of all
/// channels (8), each as a ChatText made from the line template, newest at the bottom.
/// </summary>
public class ChatScrollPanel : MonoBehaviour
{
    public GameObject linePrefab;
    public int fontSize = 24;
    public int lineWidth = 1000;
    private int showingType = 8;
    private Chat mChat;
    private List<ChatText> lines = new List<ChatText>();

    public void Init()
    {
        // Walks from this object toward the root and stops at the first Chat found; if none is
        // found, mChat stays null and clicks on lines do nothing.
        for (Transform t = this.transform; t != null && this.mChat == null; t = t.parent)
        {
            this.mChat = t.GetComponent<Chat>();
        }
        this.Clear();
    }

    public void Show(int type, string[] msgs)
    {
        this.Clear();
        this.showingType = type;
        if (msgs == null) return;
        for (int i = 0; i < msgs.Length; i++)
        {
            this.AddLine(type, msgs[i]);
        }
    }

    public void ShowAll(string[] msgs, int[] types)
    {
        this.Clear();
        this.showingType = (int)ChatEventHandler.CHANEL_TYPE.TO_ALL;
        // The types array must be at least as long as msgs, since index i of both arrays describes
        // the same line.
        for (int i = 0; i < msgs.Length; i++)
        {
            this.AddLine(types[i], msgs[i]);
        }
    }

    /// <summary>
    /// A new message: shown when its channel, or all channels, are on screen.
    /// </summary>
    public void Add(int type, string msg)
    {
        if (this.showingType == (int)ChatEventHandler.CHANEL_TYPE.TO_ALL || this.showingType == type)
        {
            this.AddLine(type, msg);
        }
    }

    private void AddLine(int type, string text)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(Chat.colorStr[type]);
        sb.Append(Chat.ChanelStr[type]);
        sb.Append(" ");
        // System lines close the colour tag right after the channel name so their text keeps its
        // own colours; other lines stay in the channel colour to the end.
        if (type == (int)ChatEventHandler.CHANEL_TYPE.TO_SYSTEM)
        {
            sb.Append("[-]");
            sb.Append(text);
        }
        else
        {
            sb.Append(text);
            sb.Append("[-]");
        }
        GameObject go = NGUITools.AddChild(this.gameObject, this.linePrefab);
        go.name = "line" + this.lines.Count;
        ChatText line = go.GetComponent<ChatText>();
        line.init(this.mChat, this.fontSize, this.lineWidth, type, sb.ToString(), true);
        // Each line starts where the previous one ends: a previous line at y -48 with two text
        // lines of 24 px puts this one at -96.
        float y = 0;
        if (this.lines.Count > 0)
        {
            ChatText last = this.lines[this.lines.Count - 1];
            y = last.transform.localPosition.y - last.RealHeight();
        }
        go.transform.localPosition = new Vector3(0, y, 0);
        line.UpdateCollider2();
        this.lines.Add(line);
    }

    private void Clear()
    {
        for (int i = 0; i < this.lines.Count; i++)
        {
            // Destroy takes effect only at the end of the frame, but the list is emptied at once,
            // so the next line is placed at y 0 again.
            Destroy(this.lines[i].gameObject);
        }
        this.lines.Clear();
    }
}
