using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's link and task text parser on the "Game" object.
/// </summary>
public class XmlDataParse : MonoBehaviour
{
    public static XmlDataParse mInstance;

    void Awake()
    {
        mInstance = this;
        ZalvaNo.MsgDispatch.AddListener((int)MsgID.NPCTALK, OnNpcTalkWindow);
    }

    /// <summary>An NPC's decomposition window opens the decomposition page with the window's talk.</summary>
    void OnNpcTalkWindow(object param)
    {
        Dictionary<object, object> talk = (Dictionary<object, object>)param;
        if ((int)talk["windowid"] == (int)NPC_WINDOW_ID.NPC_WINDOW_DECOMPOSITION && (int)talk["talkid"] == 0)
            AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("分解", null, talk));
    }

    /// <summary>
    /// Runs a link of the game's text: an "event:NAME" link goes to the server as a talk with NAME
    /// and the seed of the window that offered it.
    /// </summary>
    public void ParseLinkText(string link, string text, bool option1, int seed, bool option2)
    {
        if (link.StartsWith("event:"))
            Global.mInterClient.NpcTalk(seed, link.Substring(6));
    }

    /// <summary>
    /// The flying effect on the player before a server script moves it (art, which the world
    /// stand-in does not draw: it prints it).
    /// </summary>
    public void PlayFlyEffect()
    {
        System.Console.WriteLine("world: fly effect");
    }
}
