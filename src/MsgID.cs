/// <summary>
/// Message ids that panels cast to the key type their sender dispatches with.
/// </summary>
public enum MsgID
{
    MsgID_IconTalk = 13314,     // npc / icon talk window, the same message as NPCTALK
    NPCTALK = 13314,
    ITEM_CHANGE = 16134,
    MSG_CONFIRM_WINDOW = 32879, // LocalMsgType.PUBCONFIRMWINDOWS
}
