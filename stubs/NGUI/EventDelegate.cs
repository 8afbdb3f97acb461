// Stand-in for NGUI's EventDelegate: a callback held in the event lists of buttons, inputs, toggles and tweens.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public Callback callback
    {
        get { return mCallback; }
    }

    /// <summary>
    /// Calls the callback; false when there is none.
    /// </summary>
    public bool Execute()
    {
        if (mCallback == null)
        {
            return false;
        }
        mCallback();
        return true;
    }

    /// <summary>
    /// Adds the callback unless the list already holds it; returns the entry that holds it.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null)
        {
            return null;
        }
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate del = list[i];
            if (del != null && del.mCallback == callback)
            {
                return del;
            }
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    /// <summary>
    /// Removes the entry that holds the callback; true when one was removed.
    /// </summary>
    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null)
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate del = list[i];
            if (del != null && del.mCallback == callback)
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Replaces the content of the list with this one callback.
    /// </summary>
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return;
        }
        list.Clear();
        if (callback != null)
        {
            list.Add(new EventDelegate(callback));
        }
    }

    /// <summary>
    /// Calls every entry in order. A callback may add or remove entries of the same list while it runs.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
            }
            if (i < list.Count && list[i] == del)
            {
                i++;
            }
        }
    }
}
