// Stands in for NGUI's UIScrollView: nothing scrolls; ResetPosition puts its scroll bar back at the start.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public UIProgressBar verticalScrollBar;

    public void ResetPosition()
    {
        if (verticalScrollBar != null) verticalScrollBar.value = 0f;
    }

    public void Press(bool pressed) { }
}
