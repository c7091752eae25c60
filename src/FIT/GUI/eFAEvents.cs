namespace FIT.GUI
{
    /// <summary>
    /// Ids of the chat window's messages. Each equals the id of the message it carries: the
    /// chat replies the network client dispatches, and the local ids of LocalMsgType.
    /// </summary>
    public enum eFAEvents
    {
        FAE_MsgGotPrivateChat = 12561,
        FAE_MsgGotGuildChat = 12577,
        FAE_MsgGotGroupChat = 12593,
        FAE_MsgGotNormalChat = 12609,
        FAE_MsgGotHornChat = 12625,
        FAE_MsgGotWorldChat = 12641,
        FAE_ExternRightMenuAddFriend = LocalMsgType.ADDFRIEND,
        FAE_ExternRightMenuTeam = LocalMsgType.INVITEJOINTEAM,
        FAE_BtnEnterChat = LocalMsgType.Mouse_Click,
        FAE_ShowItemDetail = LocalMsgType.CHAT_SHOW_ITEM_TIP,
        FAE_ShowChatButtonPanel = LocalMsgType.CHAT_SHOW_NAME,
        FAE_UiMessageChat = LocalMsgType.CHAT_GET_MSG_FROM_SERVER,
        FAE_MenuCallback_AtChatButtonClose = 34001,
        FAE_ChatAndPriceUpdate = 34002,
    }
}
