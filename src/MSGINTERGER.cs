/// <summary>
/// Message ids of the top-left HUD: the server's VIP messages, the local red point message and the role panel slides.
/// </summary>
public enum MSGINTERGER
{
    VIP_REFRESH = 16304,
    RECEIVE_VIP_INFO = 16263,
    PRIVILEGE_REFRESH = 16266,
    UPDATE_REDPOINT_TIP = LocalMsgType.UPDATE_RED_POINT_TIP,
    SHOW_ROLE_PANEL = 33028,
    HIDE_ROLE_PANEL = 33029,
}
