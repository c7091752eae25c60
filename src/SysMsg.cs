/// <summary>
/// Message ids the bottom HUD listens on: the server's level-up message and the local back-to-login ones.
/// </summary>
public class SysMsg
{
    public const int MMSGID_MAIN_UPDATE_LEVELUP = 16148;
    public const int MSGID_LOGIN_BACK_LOGIN_2_C = LocalMsgType.BACKLOGIN;
    public const int MSGID_LOGIN_BACK_SELECT_CHAR_2_C = LocalMsgType.BACKSELECTCHAR;
}
