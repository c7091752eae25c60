/// <summary>
/// Message ids of the item and boss pages. eOP_NpcTalk is the server's NPC/icon talk reply
/// (13314, sent as an int); the others are local messages.
/// </summary>
public static class eMsgOperate
{
    public const int eOP_NpcTalk = 13314;
    // param: int, the state to cancel (Boss sends 7 before walking to a boss).
    public const int eOP_CancelState = 33281;
    // param: ItemParam; UIMsgReceive builds a PubItemInit cell (the public item) from it.
    public const int eOP_CreatItem = LocalMsgType.BUILDPUBLICITEM;
}
