/// <summary>
/// Ids of messages the game posts to itself. The activity reminder's message is the local
/// ADDHDTSTIPS (LocalMsgType).
/// </summary>
public enum NetMsgType
{
    NMT_HDTSACTIVITY = LocalMsgType.ADDHDTSTIPS,
}
