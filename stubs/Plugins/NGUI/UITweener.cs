// Stand-in for NGUI's UITweener: each Update moves a factor 0..1 over duration after delay, eased, into OnUpdate.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn }

    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    /// <summary>
    /// Private here, though NGUI's onFinished is a public list, so only AddOnFinished adds to it.
    /// </summary>
    readonly List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime, mFactor, mDir = 1f;
    float mRate = -1f; // fixed by Play from the duration of that moment; otherwise 1 / duration

    void Update()
    {
        float time = ignoreTimeScale ? RealTime.time : Time.time;
        if (!mStarted) { mStarted = true; mStartTime = time + delay; }
        if (time < mStartTime) return;
        float delta = Mathf.Min(ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime, time - mStartTime);
        mFactor += mDir * (mRate >= 0f ? mRate : Rate()) * delta;
        if (style == Style.Once && (duration == 0f || (mDir > 0f ? mFactor >= 1f : mFactor <= 0f)))
        {
            mFactor = mDir > 0f ? 1f : 0f;
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        if (style == Style.Loop && (mFactor > 1f || mFactor < 0f)) mFactor -= Mathf.Floor(mFactor);
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDir = -mDir;
        }
        Sample(mFactor, false);
    }

    float Rate() { return duration > 0f ? 1f / duration : 1000f; }

    protected void Sample(float factor, bool isFinished)
    {
        float f = Mathf.Clamp01(factor);
        // No animationCurve follows the easing here, unlike NGUI's UITweener, and its BounceOut
        // method is missing.
        switch (method)
        {
            case Method.EaseIn: f = 1f - Mathf.Cos(f * Mathf.PI / 2f); break;
            case Method.EaseOut: f = Mathf.Sin(f * Mathf.PI / 2f); break;
            case Method.EaseInOut: f = (1f - Mathf.Cos(f * Mathf.PI)) / 2f; break;
            case Method.BounceIn: f = 1f - Bounce(1f - f); break;
        }
        OnUpdate(f, isFinished);
    }

    // Ease-out bounce: reaches 1 first at about 0.36 and then hops three times with shrinking heights.
    static float Bounce(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f) return k * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }

    public void AddOnFinished(EventDelegate.Callback call) { onFinished.Add(new EventDelegate(call)); }

    public void Play() { Play(true); }

    public void Play(bool forward)
    {
        mDir = forward ? 1f : -1f;
        mRate = Rate();
        enabled = true;
    }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    public void ResetToBeginning()
    {
        mStarted = false;
        mRate = -1f;
        mFactor = mDir < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        var comp = go.GetComponent<T>() ?? go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDir = 1f;
        comp.mRate = -1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}
