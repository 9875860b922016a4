// Stand-in for NGUI's UITweener: while enabled, moves a factor from 0 to 1 (or back) over duration
// seconds after delay, sampled each frame with Time.deltaTime through animationCurve; Once runs stop
// at the end and raise onFinished, Loop and PingPong run on. UITweener<V> is the part the value
// tweens share: Begin runs value from its current state to a target.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public AnimationCurve animationCurve = DefaultCurve();
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime;
    float mDuration;
    float mAmountPerDelta = 1000f;
    float mFactor;

    static AnimationCurve DefaultCurve()
    {
        return new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 0f, 0f));
    }

    /// <summary>Factor change per second; negative when playing in reverse.</summary>
    public float amountPerDelta
    {
        get
        {
            if (duration <= 0f) return mAmountPerDelta < 0f ? -1000f : 1000f;
            if (mDuration != duration || Mathf.Abs(mAmountPerDelta) == 1000f)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(1f / duration) * (mAmountPerDelta < 0f ? -1f : 1f);
            }
            return mAmountPerDelta;
        }
    }

    protected virtual void Update()
    {
        float now = Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = now + delay;
        }
        if (now < mStartTime) return;

        float step = amountPerDelta;
        mFactor += step * Time.deltaTime;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -step; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -step; }
        }

        if (style == Style.Once && (duration <= 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Finish();
        }
        else Sample(mFactor, false);
    }

    void Finish()
    {
        Sample(mFactor, true);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    public void Sample(float factor, bool isFinished)
    {
        float f = Mathf.Clamp01(factor);
        float v = animationCurve != null ? animationCurve.Evaluate(f) : f;
        OnUpdate(v, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

    /// <summary>The tween of type T on go (added if missing), set up to play once forward from 0.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.delay = 0f;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.animationCurve = DefaultCurve();
        comp.enabled = true;
        return comp;
    }

    /// <summary>Ends a zero-length Begin at once, as NGUI does.</summary>
    protected void FinishIfInstant()
    {
        if (duration <= 0f)
        {
            mFactor = 1f;
            Finish();
        }
    }
}

public abstract class UITweener<V> : UITweener
{
    public V from;
    public V to;

    public abstract V value { get; set; }

    /// <summary>The value between from and to at factor.</summary>
    protected abstract V Lerp(float factor);

    protected override void OnUpdate(float factor, bool isFinished) { value = Lerp(factor); }

    /// <summary>The tween of type T on go, set up to run from its current value to target.</summary>
    protected static T Begin<T>(GameObject go, float duration, V target) where T : UITweener<V>
    {
        T comp = UITweener.Begin<T>(go, duration);
        comp.from = comp.value;
        comp.to = target;
        comp.FinishIfInstant();
        return comp;
    }
}
