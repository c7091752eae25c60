/// <summary>
/// Quest kinds. A quest's id is its kind: the main quest 150 is the dialog quest, and the material
/// quests (TaskController.materialIds) are the others. The tracker puts dialog in its first line,
/// these kinds in its third and every other quest in its second.
/// </summary>
public enum TaskType
{
    TASK_DIALOG = 150,
    TASK_COLLECT = 100,
    TASK_DELIVER = 102,
    TASK_CHAT = 104,
    TASK_KILL = 105,
    TASK_BONFIRE = 109,
    TASK_INTERTAIN = 122,
    TASK_PROTECT = 123,
    TASK_SENDMAIL = 126,
    TASK_SEEKEVIL = 131,
    TASK_JBJBXC = 132,
    TASK_XSXZSHX = 136,
    TASK_SLSCX = 137,
}
