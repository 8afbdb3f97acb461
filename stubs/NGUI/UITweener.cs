// Stand-in for NGUI's UITweener: the base of tweens that play a value from `from` to `to` on the engine clock and then run onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    /// <summary>
    /// The tween whose onFinished is running.
    /// </summary>
    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;

    /// <summary>
    /// Seconds waited after the tween starts playing before the value moves.
    /// </summary>
    public float delay = 0f;

    /// <summary>
    /// Seconds from `from` to `to`.
    /// </summary>
    public float duration = 1f;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mDelayLeft;
    float mFactor;
    float mDirection = 1f;

    /// <summary>
    /// Where the tween is, 0 at `from` and 1 at `to`.
    /// </summary>
    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// Plays forward from where the tween is.
    /// </summary>
    public void PlayForward()
    {
        Play(true);
    }

    /// <summary>
    /// Plays toward `to` (forward) or toward `from`, from where the tween is.
    /// </summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>
    /// Puts the tween back at the start of its direction (and the value with it), with the delay to wait again.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>
    /// Makes the callback the only entry of onFinished.
    /// </summary>
    public void SetOnFinished(EventDelegate.Callback del)
    {
        if (onFinished == null)
        {
            onFinished = new List<EventDelegate>();
        }
        EventDelegate.Set(onFinished, del);
    }

    /// <summary>
    /// Sets the value for a factor (after the easing of method).
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        float f = Mathf.Clamp01(factor);
        OnUpdate(Ease(f), isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    float Ease(float f)
    {
        switch (method)
        {
            case Method.EaseIn:
                return f * f;
            case Method.EaseOut:
                return 1f - (1f - f) * (1f - f);
            case Method.EaseInOut:
                return 0.5f - 0.5f * Mathf.Cos(f * Mathf.PI);
            default:
                return f;
        }
    }

    /// <summary>
    /// Gets the component T on the object (adding it when missing) and starts it from the beginning
    /// forward, once and linear, over the duration.
    /// </summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.method = Method.Linear;
        comp.enabled = true;
        return comp;
    }

    protected virtual void Update()
    {
        float delta = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f)
            {
                return;
            }
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        if (duration > 0f)
        {
            mFactor += delta / duration * mDirection;
        }
        else
        {
            mFactor = mDirection > 0f ? 1f : 0f;
        }

        if (style == Style.Loop)
        {
            if (mFactor > 1f)
            {
                mFactor -= Mathf.FloorToInt(mFactor);
            }
            else if (mFactor < 0f)
            {
                mFactor -= Mathf.FloorToInt(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - 1f);
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mDirection = -mDirection;
            }
            mFactor = Mathf.Clamp01(mFactor);
        }

        bool finished = style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f);
        if (finished)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            UITweener previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onFinished);
            }
            finally
            {
                current = previous;
            }
        }
        else
        {
            Sample(mFactor, false);
        }
    }
}
