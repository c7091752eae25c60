/// <summary>
/// Quest states as the server sends them (16146); the tracker's default is no state.
/// </summary>
public enum TaskState
{
    TASK_STATE_NULL = 0,
}
