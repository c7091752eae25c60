using UnityEngine;

/// <summary>
/// The tutorial hint: a frame sprite with a text pointing at one widget, whose click is the named
/// method on the target. One hint shows at a time; the stand-in UI draws none, so it is printed.
/// </summary>
public class GuideTip
{
    private static GuideTip mInstance;
    public static GuideTip Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GuideTip();
            }
            return mInstance;
        }
    }

    public void ShowGuide(Transform pointAt, string sprite, int width, int height, int dir, GameObject target, string method, GameObject arg, string text, int depth, int textDir, bool shield)
    {
        Debug.Log("guide: " + text + " at " + pointAt.name);
    }

    public void CloseGuide(bool done)
    {
    }
}
