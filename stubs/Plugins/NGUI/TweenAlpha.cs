// Stand-in for NGUI's TweenAlpha: tweens the alpha of the UIRect on the object (or below it).
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect Target() { return GetComponentInChildren<UIRect>(); }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        var r = Target();
        if (r != null) r.alpha = from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var comp = Begin<TweenAlpha>(go, duration);
        var r = comp.Target();
        comp.from = r != null ? r.alpha : 1f;
        comp.to = alpha;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}
