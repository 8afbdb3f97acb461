// Stand-in for NGUI's UIProgressBar: a value from 0 to 1 with onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    /// <summary>
    /// The bar whose onChange is running.
    /// </summary>
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    protected float mValue = 1f;

    /// <summary>
    /// The value, kept within 0..1. A change runs onChange with current set.
    /// </summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue)
            {
                return;
            }
            mValue = v;
            UIProgressBar previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = previous;
            }
        }
    }
}
