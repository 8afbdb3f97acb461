/*
 * Runs callbacks after a delay in milliseconds, optionally repeating, driven by repeated calls to
 * TimerHeap.Update. Each timer is an AbsTimerData that holds its id, interval, absolute due tick
 * and a delegate, which DoAction invokes with zero to three stored arguments. TimerHeap keeps the
 * timers in a KeyedPriorityQueue, a binary min-heap kept in three parallel lists and keyed by
 * timer id. Update dequeues every timer due at the current tick, re-enqueues repeating ones, then
 * calls them.
 */
using System;

#region 定时器数据定义
/// <summary>
/// 定时器数据的接口。
/// </summary>
abstract class AbsTimerData
{
    private uint timerID;

    /// <summary>
    /// 0 makes a one-shot timer. Any other value is added to NextTick by TimerHeap.Update each time
    /// the timer fires.
    /// </summary>
    private int interval;

    /// <summary>
    /// Absolute due time on the CurrentTick scale, in milliseconds; it is not a delay.
    /// </summary>
    private ulong nextTick;

    public abstract Delegate Action
    {
        get;
        set;
    }


    /// <summary>
    /// 执行定时器数据对象所代表的操作内容。
    /// </summary>
    public abstract void DoAction();


    public uint TimerID
    {
        get { return this.timerID; }
        set { this.timerID = value; }
    }


    public int Interval
    {
        get { return this.interval; }
        set { this.interval = value; }
    }


    public ulong NextTick
    {
        get { return this.nextTick; }
        set { this.nextTick = value; }
    }
}

/// <summary>
/// 定时器数据类。
/// </summary>
class TimerData : AbsTimerData
{

    private System.Action action;

    public override Delegate Action
    {
        get
        {
            return action;
        }
        set
        {
            // as turns a delegate of any other type into null, after which DoAction throws
            // NullReferenceException.
            action = value as System.Action;
        }
    }


    public override void DoAction()
    {
        this.action();
    }
}


/// <summary>
/// 定时器数据类。
/// </summary>
/// <typeparam name="T">参数类型。</typeparam>
class TimerData<T> : AbsTimerData
{

    private System.Action<T> action;

    private T arg1;

    public override Delegate Action
    {
        get
        {
            return action;
        }
        set
        {
            action = value as System.Action<T>;
        }
    }


    public T Arg1
    {
        get { return this.arg1; }
        set { this.arg1 = value; }
    }


    public override void DoAction()
    {
        this.action(arg1);
    }
}

/// <summary>
/// 定时器数据类。
/// </summary>
/// <typeparam name="T">参数类型。</typeparam>
/// <typeparam name="U">参数类型。</typeparam>
class TimerData<T, U> : AbsTimerData
{

    private System.Action<T, U> action;

    private T arg1;


    private U arg2;



    public override Delegate Action
    {
        get
        {
            return action;
        }
        set
        {
            action = value as System.Action<T, U>;
        }
    }


    public T Arg1
    {
        get { return this.arg1; }
        set { this.arg1 = value; }
    }


    public U Arg2
    {
        get { return this.arg2; }
        set { this.arg2 = value; }
    }


    public override void DoAction()
    {
        this.action(this.arg1, this.arg2);
    }
}

/// <summary>
/// 定时器数据类。
/// </summary>
/// <typeparam name="T">参数类型。</typeparam>
/// <typeparam name="U">参数类型。</typeparam>
/// <typeparam name="V">参数类型。</typeparam>
class TimerData<T, U, V> : AbsTimerData
{
    private System.Action<T, U, V> action;

    private T arg1;


    private U arg2;



    private V arg3;


    public override Delegate Action
    {
        get
        {
            return action;
        }
        set
        {
            action = value as System.Action<T, U, V>;
        }
    }


    public T Arg1
    {
        get { return this.arg1; }
        set { this.arg1 = value; }
    }


    public U Arg2
    {
        get { return this.arg2; }
        set { this.arg2 = value; }
    }


    public V Arg3
    {
        get { return this.arg3; }
        set { this.arg3 = value; }
    }


    public override void DoAction()
    {
        this.action(this.arg1, this.arg2, this.arg3);
    }
}
#endregion


#region 队列定义
/// <summary>
/// 带有索引功能的优先级队列的头结点变更的事件的参数类。
/// </summary>
/// <typeparam name="T">头结点的数据类型。</typeparam>
public sealed class KeyedPriorityQueueHeadChangedEventArgs<T> : EventArgs
    where T : class
{
    private T newFirstElement;

    private T oldFirstElement;


    /// <summary>
    /// 构造函数。
    /// </summary>
    /// <param name="oldFirstElement">变更前的头结点。</param>
    /// <param name="newFirstElement">变更后的头结点。</param>
    public KeyedPriorityQueueHeadChangedEventArgs(T oldFirstElement, T newFirstElement)
    {
        this.oldFirstElement = oldFirstElement;
        this.newFirstElement = newFirstElement;
    }


    /// <summary>
    /// 变更之后的头结点。
    /// </summary>
    public T NewFirstElement
    {
        get { return this.newFirstElement; }
    }


    /// <summary>
    /// 变更之前的头结点。
    /// </summary>
    public T OldFirstElement
    {
        get { return this.oldFirstElement; }
    }
}
/// <summary>
/// 带有索引功能的优先级队列（二叉堆），优先级小的在队头，可按键删除。
/// </summary>
/// <typeparam name="K">键的类型。</typeparam>
/// <typeparam name="V">值的类型。</typeparam>
/// <typeparam name="P">优先级的类型。</typeparam>
public class KeyedPriorityQueue<K, V, P> where V : class
{
    /// <summary>
    /// Three parallel lists: index i in each describes the same entry, and Enqueue, RemoveAt and
    /// Swap change all three together. Heap rule: the entry at i never compares greater than its
    /// children at 2i+1 and 2i+2, so index 0 is the smallest.
    /// </summary>
    private System.Collections.Generic.List<K> keys = new System.Collections.Generic.List<K>();
    private System.Collections.Generic.List<V> values = new System.Collections.Generic.List<V>();
    private System.Collections.Generic.List<P> priorities = new System.Collections.Generic.List<P>();
    private System.Collections.Generic.IComparer<P> comparer;

    public KeyedPriorityQueue(System.Collections.Generic.IComparer<P> comparer)
    {
        this.comparer = comparer;
    }


    public int Count
    {
        get { return this.keys.Count; }
    }


    /// <summary>
    /// 队头的值，队列为空时为 null。
    /// </summary>
    public V Peek()
    {
        return this.keys.Count > 0 ? this.values[0] : null;
    }


    public void Enqueue(K key, V value, P priority)
    {
        this.keys.Add(key);
        this.values.Add(value);
        this.priorities.Add(priority);
        // Sifts the new tail up. Example: priorities [1,5,3] plus 2 at index 3. The parent (3-1)/2
        // = 1 holds 5, so they swap. At index 1 the parent 1 is not greater, which gives
        // [1,2,3,5].
        this.Up(this.keys.Count - 1);
    }


    public V Dequeue()
    {
        return this.keys.Count > 0 ? this.RemoveAt(0) : null;
    }


    /// <summary>
    /// 按键删除，没有这个键时返回 null。
    /// </summary>
    public V Remove(K key)
    {
        // Linear search using the default equality for K. With duplicate keys, the one earliest in
        // list order, not queue order, is removed.
        int index = this.keys.IndexOf(key);
        return index < 0 ? null : this.RemoveAt(index);
    }


    /// <summary>
    /// Moves the last entry into the hole and drops the tail. The moved entry may be smaller than
    /// its new parent or larger than a child, so both sifts run, and at most one of them moves it.
    /// Removing the tail itself needs no repair.
    /// </summary>
    private V RemoveAt(int index)
    {
        V value = this.values[index];
        int last = this.keys.Count - 1;
        this.Swap(index, last);
        this.keys.RemoveAt(last);
        this.values.RemoveAt(last);
        this.priorities.RemoveAt(last);
        if (index < last)
        {
            this.Up(index);
            this.Down(index);
        }
        return value;
    }


    private void Up(int index)
    {
        while (index > 0)
        {
            int parent = (index - 1) / 2;
            // Stops on equal priorities, so equal entries keep their places. TimerComparer never
            // reports two distinct timers as equal.
            if (this.comparer.Compare(this.priorities[index], this.priorities[parent]) >= 0)
            {
                break;
            }
            this.Swap(index, parent);
            index = parent;
        }
    }


    private void Down(int index)
    {
        while (true)
        {
            // Picks the smaller existing child and swaps while that child is smaller than the
            // entry. Example: for [9,2,4] at index 0, left 2 beats both 9 and right 4, so 9 and 2
            // swap and sifting continues from index 1.
            int smallest = index;
            int left = index * 2 + 1;
            int right = left + 1;
            if (left < this.keys.Count && this.comparer.Compare(this.priorities[left], this.priorities[smallest]) < 0)
            {
                smallest = left;
            }
            if (right < this.keys.Count && this.comparer.Compare(this.priorities[right], this.priorities[smallest]) < 0)
            {
                smallest = right;
            }
            if (smallest == index)
            {
                break;
            }
            this.Swap(index, smallest);
            index = smallest;
        }
    }


    private void Swap(int a, int b)
    {
        K key = this.keys[a];
        this.keys[a] = this.keys[b];
        this.keys[b] = key;
        V value = this.values[a];
        this.values[a] = this.values[b];
        this.values[b] = value;
        P priority = this.priorities[a];
        this.priorities[a] = this.priorities[b];
        this.priorities[b] = priority;
    }
}
#endregion


/// <summary>
/// 定时器管理：按到期时间排队，MainEntry 每帧调用 Update 执行到期的定时器。时间单位为毫秒，取自引擎时间。
/// </summary>
public static class TimerHeap
{
    /// <summary>
    /// 到期时间相同的定时器按添加顺序（id 递增）执行。
    /// </summary>
    private class TimerComparer : System.Collections.Generic.IComparer<AbsTimerData>
    {
        public int Compare(AbsTimerData x, AbsTimerData y)
        {
            int result = x.NextTick.CompareTo(y.NextTick);
            return result != 0 ? result : x.TimerID.CompareTo(y.TimerID);
        }
    }

    /// <summary>
    /// Pre-incremented in AddTimer, so the first id is 1 and callers such as AchievementPanel can
    /// use 0 for no timer.
    /// </summary>
    private static uint nextTimerID;

    /// <summary>
    /// Each timer is both the value and the priority, keyed by its id so that DelTimer can find it.
    /// </summary>
    private static KeyedPriorityQueue<uint, AbsTimerData, AbsTimerData> queue =
        new KeyedPriorityQueue<uint, AbsTimerData, AbsTimerData>(new TimerComparer());


    private static ulong CurrentTick
    {
        // Follows UnityEngine.Time.time, which is scaled game time and stays fixed within a frame.
        // Seconds are scaled to milliseconds and truncated, so 12.3456 s gives 12345.
        get { return (ulong)(UnityEngine.Time.time * 1000); }
    }


    /// <summary>
    /// 添加定时器：start 毫秒后执行 handler，interval 不为 0 时之后每 interval 毫秒再执行。返回定时器 id（不为 0）。
    /// </summary>
    public static uint AddTimer(uint start, int interval, System.Action handler)
    {
        TimerData timer = new TimerData();
        timer.Action = handler;
        timer.TimerID = ++nextTimerID;
        timer.Interval = interval;
        // Absolute due tick: at 12345 ms, a start of 2000 gives NextTick 14345.
        timer.NextTick = CurrentTick + start;
        queue.Enqueue(timer.TimerID, timer, timer);
        return timer.TimerID;
    }


    /// <summary>
    /// 删除定时器，id 不存在（包括 0）时什么也不做。
    /// </summary>
    public static void DelTimer(uint timerID)
    {
        queue.Remove(timerID);
    }


    /// <summary>
    /// 执行所有已到期的定时器；重复的定时器先排好下一次，所以在回调里删除自己也有效。
    /// </summary>
    public static void Update()
    {
        // The tick is read once. Since Time.time does not change within a frame, a timer added
        // with start 0 inside a callback is also due and runs in this same loop.
        ulong tick = CurrentTick;
        while (queue.Count > 0 && queue.Peek().NextTick <= tick)
        {
            AbsTimerData timer = queue.Dequeue();
            if (timer.Interval != 0)
            {
                // A repeating timer catches up within one call. With interval 100, NextTick 1000
                // and tick 1350, it runs at 1000, 1100, 1200 and 1300, which leaves NextTick at
                // 1400.
                timer.NextTick += (ulong)timer.Interval;
                queue.Enqueue(timer.TimerID, timer, timer);
            }
            timer.DoAction();
        }
    }
}
