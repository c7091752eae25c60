using UnityEngine;

/// <summary>
/// One chat line shown in the window: its text widget, its object and its channel.
/// </summary>
public class MessObj
{
    public ChatText chatText;
    public GameObject oj;
    public int type;
}
