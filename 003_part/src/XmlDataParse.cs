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
}
