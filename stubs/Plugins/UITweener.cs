// Stands in for NGUI's UITweener: moves a value from its start to its end over the duration, frame by frame.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    private float mFactor;

    void Update()
    {
        mFactor = duration > 0f ? System.Math.Min(1f, mFactor + Time.deltaTime / duration) : 1f;
        OnUpdate(mFactor);
        if (mFactor >= 1f) enabled = false;
    }

    protected abstract void OnUpdate(float factor);

    // Restarts (or adds) the tween of type T on go; the caller then sets its from and to values.
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.enabled = true;
        return comp;
    }

    // A zero duration puts the end value in place at once.
    protected void FinishIfInstant()
    {
        if (duration <= 0f)
        {
            mFactor = 1f;
            OnUpdate(1f);
            enabled = false;
        }
    }
}
