/*
 * Routes named string events to lists of EventHandler delegates. Listeners register per name, and
 * FireEvent calls every handler on that name in registration order with the given sender and args,
 * which default to null. Each EventArgs subclass below carries one typed payload.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 全局消息管理器
/// </summary>
public class EventManager : Singleton<EventManager>
{
    private Dictionary<string, List<EventHandler>> dictEv = new Dictionary<string, List<EventHandler>>();

    public void AddEventListener(string eventName, EventHandler evHandle)
    {
        List<EventHandler> list = null;
        if (!dictEv.TryGetValue(eventName, out list))
        {
            list = new List<EventHandler>();
            dictEv.Add(eventName, list);
        }
        // Duplicates are not checked, so a handler added twice runs twice per fire and needs two
        // removals.
        list.Add(evHandle);
    }

    public void RemoveEventListener(string eventName, EventHandler evHandle)
    {
        List<EventHandler> list = null;
        if (dictEv.TryGetValue(eventName, out list))
        {
            list.Remove(evHandle);
        }
    }

    public void FireEvent(string eventName, object sender = null, EventArgs args = null)
    {
        List<EventHandler> list = null;
        if (dictEv.TryGetValue(eventName, out list))
        {
            // Count is re-read on each pass, so handlers added to this name during a fire run in
            // the same pass. Removing a handler during a fire shifts the later handlers down by
            // one slot.
            for (int i = 0; i < list.Count; i++)
            {
                list[i](sender, args);
            }
        }
    }
}

public class IntResultEventArgs : EventArgs
{
    public int Result;
}

public class StringResultEventArgs : EventArgs
{
    public string Result;
}

public class BoolResultEventArgs : EventArgs
{
    public bool Result;
}

public class FloatResultEventArgs : EventArgs
{
    public float Result;
}

public class S2CEventArgs : EventArgs
{
    public ScBase Result;
}

public class DictionaryEventArgs<K,V> : EventArgs
{
    public Dictionary<K, V> Result;
}

public class Vector3ResultEventArgs : EventArgs
{
    public UnityEngine.Vector3 Pos;
    public int Point;
}
