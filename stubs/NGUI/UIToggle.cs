// Stand-in for NGUI's UIToggle: an on/off control with radio groups, onChange, and a click that flips it.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
    /// <summary>
    /// Enabled toggles, where group members are looked for.
    /// </summary>
    public static List<UIToggle> list = new List<UIToggle>();

    /// <summary>
    /// The toggle whose onChange is running.
    /// </summary>
    public static UIToggle current;

    /// <summary>
    /// Toggles with the same non-zero group form a radio group: turning one on turns the others off,
    /// and a click does not turn the one that is on off.
    /// </summary>
    public int group;

    /// <summary>
    /// The state the toggle takes at Start. Before Start, value reads and writes this.
    /// </summary>
    public bool startsActive;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set { Set(value); }
    }

    /// <summary>
    /// Sets the state. After Start a change runs onChange (with current set); before Start only the
    /// starting state changes.
    /// </summary>
    public void Set(bool state)
    {
        if (!mStarted)
        {
            startsActive = state;
            if (state)
            {
                TurnOffGroup();
            }
            return;
        }
        if (mIsActive == state)
        {
            return;
        }
        if (state)
        {
            TurnOffGroup();
        }
        mIsActive = state;
        UIToggle previous = current;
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

    void TurnOffGroup()
    {
        if (group == 0)
        {
            return;
        }
        UIToggle[] members = list.ToArray();
        for (int i = 0; i < members.Length; i++)
        {
            UIToggle other = members[i];
            if (other != this && other != null && other.group == group)
            {
                other.Set(false);
            }
        }
    }

    protected virtual void OnEnable()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }

    protected virtual void Start()
    {
        if (mStarted)
        {
            return;
        }
        mStarted = true;
        mIsActive = startsActive;
        if (mIsActive)
        {
            TurnOffGroup();
        }
    }

    /// <summary>
    /// A click flips the toggle; a grouped toggle that is on stays on.
    /// </summary>
    protected virtual void OnClick()
    {
        if (!enabled)
        {
            return;
        }
        if (group != 0 && value)
        {
            return;
        }
        Set(!value);
    }
}
