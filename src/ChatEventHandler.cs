/// <summary>
/// A chat window; its channels.
/// </summary>
public interface ChatEventHandler
{
    public enum CHANEL_TYPE
    {
        TO_PRIVATE = 0,
        TO_COMMON = 1,
        TO_GROUP = 2,
        TO_GUILD = 3,
        TO_WORLD = 4,
        TO_TRUMPET = 5,
        TO_SYSTEM = 6,
        TO_ALL = 8,
    }
}
