// Stands in for NGUI's UIProgressBar: keeps a value between 0 and 1; dragging is the host's to fire.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public delegate void OnDragFinished();

    public OnDragFinished onDragFinished;

    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
