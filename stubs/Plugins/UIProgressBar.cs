// Stands in for NGUI's UIProgressBar: keeps a value between 0 and 1; dragging is the host's to fire.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public delegate void OnDragFinished();

    public OnDragFinished onDragFinished;

    // Runs when the value changes, and once when the bar starts.
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = System.Math.Clamp(value, 0f, 1f);
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }

    void Start()
    {
        EventDelegate.Execute(onChange);
    }
}
