using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using ZalvaNo;

/// <summary>
/// The chat history the chat window shows. It keeps every line with its channel, and hands the
/// other players' messages that the network client receives on to the window as
/// FAE_UiMessageChat, as Chat.AddQitaMsg does; horn messages also go to the trumpet banner.
/// </summary>
public class ChatMessage : MonoBehaviour
{
    public bool isShowChatPanel = false;
    public List<string> AllRecieveMessage = new List<string>();
    public List<int> AllMessageType = new List<int>();
    public Trumpet trumpet;

    private static readonly Regex ItemTag = new Regex("##(\\S+?)##");

    // The network client's chat broadcasts and the channel each one belongs to.
    private static readonly Dictionary<int, int> Broadcasts = new Dictionary<int, int>
    {
        { 12546, (int)ChatEventHandler.CHANEL_TYPE.TO_COMMON },   // map
        { 16181, (int)ChatEventHandler.CHANEL_TYPE.TO_COMMON },   // normal
        { 12562, (int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE },
        { 16180, (int)ChatEventHandler.CHANEL_TYPE.TO_GROUP },
        { 12578, (int)ChatEventHandler.CHANEL_TYPE.TO_GUILD },
        { 16208, (int)ChatEventHandler.CHANEL_TYPE.TO_WORLD },
        { 12626, (int)ChatEventHandler.CHANEL_TYPE.TO_TRUMPET },
    };

    void Awake()
    {
        foreach (int id in Broadcasts.Keys)
        {
            MsgDispatch.AddListener(id, this.OnBroadcast(Broadcasts[id]));
        }
    }

    private System.Action<object> OnBroadcast(int type)
    {
        return param => this.AddBroadcast(type, (Dictionary<object, object>)param);
    }

    private void AddBroadcast(int type, Dictionary<object, object> param)
    {
        string name = (string)param["name"];
        string msg = this.ReplaceTag(ItmeFilter((string)param["msg"]));
        bool vip = param.ContainsKey("vipflag") && (int)param["vipflag"] > 0;
        string nameLink = "[url=event:local_name_" + name + "][00FF00][ " + name + " ][-][/url]";
        string realMsg;
        if (type == (int)ChatEventHandler.CHANEL_TYPE.TO_PRIVATE)
        {
            realMsg = nameLink + " 对你说: " + msg;
        }
        else
        {
            realMsg = nameLink + (vip ? " [ff9900] [VIP][-]" : string.Empty) + "  : " + msg;
        }
        this.AllRecieveMessage.Add(realMsg);
        this.AllMessageType.Add(type);
        Chat.AddQitaMsg(type, realMsg);
        if (type == (int)ChatEventHandler.CHANEL_TYPE.TO_TRUMPET)
        {
            this.trumpet.Init("[00FF00][ " + name + (vip ? " ][-]　　: " : " ][-]: "), msg, vip);
        }
    }

    /// <summary>
    /// Turns each shown item "##pos,name##" (or "##name,typeid,...##") into a link that opens
    /// the item's tip.
    /// </summary>
    public static string ItmeFilter(string msg)
    {
        return ItemTag.Replace(msg, m =>
        {
            string[] fields = m.Groups[1].Value.Split(',');
            int pos;
            string attrs = fields.Length == 2 && int.TryParse(fields[0], out pos) ? fields[1] : m.Groups[1].Value;
            string name = attrs.Split(',')[0];
            return "[url=event:local_item_" + attrs + "][ffff00][" + name + "][-][/url]";
        });
    }

    /// <summary>
    /// The position link is sent as [vrl=...] (typed url tags are masked); it becomes a link again.
    /// </summary>
    public string ReplaceTag(string msg)
    {
        return msg.Replace("[vrl=", "[url=").Replace("[/vrl]", "[/url]");
    }
}
