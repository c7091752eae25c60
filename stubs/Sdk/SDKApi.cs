// Stands in for the platform SDK's local push reminders: it prints them.
public class SDKApi
{
    public static void addNotifyAt(int hour, int minute, string title, string msg)
    {
        System.Console.WriteLine("push at " + hour + ":" + minute + " " + title + ": " + msg);
    }

    public static void addNotifyAfter(string title, string msg, int minutes)
    {
        System.Console.WriteLine("push in " + minutes + " min " + title + ": " + msg);
    }

    public static void setNotifyEnabled(bool enabled)
    {
        System.Console.WriteLine("push enabled: " + enabled);
    }

    public static void clearOnceTimeNotify()
    {
        System.Console.WriteLine("push cleared");
    }
}
