/// <summary>
/// The payload of message 32809 (FRESHMINITASK) when a quest is chosen: the HUD quest tracker
/// shows it, and does it when AutoDoTask is set.
/// </summary>
public class MiniTaskParam
{
    public int TaskID;
    public string TaskDesp = string.Empty;
    public bool AutoDoTask;
}
