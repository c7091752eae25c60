using UnityEngine;

/// <summary>
/// The item panel shown from a chat link: whether it was clicked and whether it asks to close.
/// </summary>
public class ShowPanel : MonoBehaviour
{
    public bool isClickPanel = false;
    public bool isClosePanel = false;
}
