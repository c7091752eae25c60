using UnityEngine;

/// <summary>
/// The game's link and task text parser on the "Game" object.
/// </summary>
public class XmlDataParse : MonoBehaviour
{
    public static XmlDataParse mInstance;
    public bool isShowItem = false;
    public string ItemAttr = string.Empty;
    public bool isShowName = false;
    public string NameStr = string.Empty;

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

    /// <summary>
    /// The flying effect on the player before a server script moves it (art, which the world
    /// stand-in does not draw: it prints it).
    /// </summary>
    public void PlayFlyEffect()
    {
        System.Console.WriteLine("world: fly effect");
    }

    /// <summary>
    /// Runs a chat link: "event:local_name_NAME" opens the name menu, "event:local_item_ATTRS"
    /// the item's tip, "event:local_GPS_MAP_X_Y" walks there.
    /// </summary>
    public void GotoTheTarget(string link)
    {
        if (link.StartsWith("event:local_name_"))
        {
            this.NameStr = link.Substring("event:local_name_".Length);
            ZalvaNo.MsgDispatch.SendMsg(LocalMsgType.CHAT_SHOW_NAME, this.NameStr);
        }
        else if (link.StartsWith("event:local_item_"))
        {
            this.ItemAttr = link.Substring("event:local_item_".Length);
            ZalvaNo.MsgDispatch.SendMsg(LocalMsgType.CHAT_SHOW_ITEM_TIP, this.ItemAttr);
        }
        else if (link.StartsWith("event:local_GPS_"))
        {
            string[] pos = link.Substring("event:local_GPS_".Length).Split('_');
            DisplayMap.CrossAutoFindRoad(pos[0], int.Parse(pos[1]), int.Parse(pos[2]), string.Empty, 0, false, false);
        }
    }
}
