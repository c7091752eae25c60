using UnityEngine;

/// <summary>
/// A feature button of the bottom HUD with its small caption.
/// </summary>
public class DownCenterButton : MonoBehaviour
{
    public UILabel label;

    public void Init(string name)
    {
        label.text = name;
    }
}
