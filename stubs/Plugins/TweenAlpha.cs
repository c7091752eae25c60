// Stands in for NGUI's TweenAlpha: fades the alpha of the widget on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIWidget Widget { get { return GetComponent<UIWidget>(); } }

    protected override void OnUpdate(float factor)
    {
        UIWidget w = Widget;
        if (w != null) w.alpha = from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        UIWidget w = comp.Widget;
        comp.from = w != null ? w.alpha : 1f;
        comp.to = alpha;
        comp.FinishIfInstant();
        return comp;
    }
}
