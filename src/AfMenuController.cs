using UnityEngine;

/// <summary>
/// The menu frame (prefab UI/AfMenu): title, background, the page's parent and the close button.
/// </summary>
public class AfMenuController : MonoBehaviour
{
    public static AfMenuController Instance;

    public UILabel title;
    public UISprite background;
    public Transform content;

    void Awake()
    {
        Instance = this;
    }

    public void SetTitle(string text)
    {
        title.text = text;
    }

    public static void InstanceSetTitle(string text)
    {
        if (Instance != null)
            Instance.SetTitle(text);
    }

    public void CloseMenu()
    {
        AFUIManager.GetInstance().Close("afmenu");
    }
}
