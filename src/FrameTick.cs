/*
 * A timer that adds up Time.deltaTime across Update calls and invokes a callback each time the
 * total reaches the set duration, then counts from zero again. A one-shot timer clears Enabled
 * after firing. Update is gated by isStarted, not by Enabled, so callers that want a one-shot
 * timer to stop must read Enabled themselves.
 */
using UnityEngine;

public class FrameTick
{
    public delegate void FrameTickCallBack();

    private FrameTickCallBack frameTickCallBack;
    private bool isLoop;
    private float lastTime;
    private float startTime;
    private bool isStarted;
    private bool enabled;

    /// <summary>
    /// times is in seconds because deltaTime is summed against it. With isStart false, Update does
    /// nothing until Start is called.
    /// </summary>
    public FrameTick(float times, FrameTickCallBack callBack, bool isLoop = false, bool isStart = true)
    {
        lastTime = times;
        frameTickCallBack = callBack;
        this.isLoop = isLoop;
        isStarted = false;
        if (isStart)
        {
            Start();
        }
    }

    public bool Enabled { get { return enabled; } }

    public void Start()
    {
        isStarted = true;
        startTime = 0;
        enabled = true;
    }

    public void Reset()
    {
        startTime = 0;
    }

    public void SetTime(float time)
    {
        lastTime = time;
    }

    public void Update()
    {
        if (!isStarted)
        {
            return;
        }

        startTime += Time.deltaTime;
        // With lastTime 0.5 at 60 frames per second, about 30 frames pass before the callback. Any
        // time past 0.5 is dropped because Reset sets the count back to 0.
        if (startTime >= lastTime)
        {
            if (frameTickCallBack != null)
                frameTickCallBack();

            if (!isLoop)
            {
                enabled = false;
            }
            Reset();
        }
    }

    /// <summary>
    /// Drops the callback, so a later Update that reaches the time calls nothing.
    /// </summary>
    public void Dispose()
    {
        enabled = false;
        frameTickCallBack = null;
        Reset();
    }
}
