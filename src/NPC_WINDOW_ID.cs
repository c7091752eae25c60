/// <summary>
/// Window ids of the server's NPC talk windows (13314 "windowid").
/// </summary>
public enum NPC_WINDOW_ID
{
    NPC_WINDOW_DECOMPOSITION = 80,
}
