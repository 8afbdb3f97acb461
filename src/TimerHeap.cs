using System;

#region 定时器数据定义
/// <summary>
/// 定时器数据的接口。
/// </summary>
abstract class AbsTimerData
{
    private uint timerID;

    private int interval;

    /// <summary>
    /// Tick at which this timer is due. It is ulong, while Interval is a signed int.
    /// </summary>
    private ulong nextTick;

    /// <summary>
    /// Typed as Delegate so timers of any argument count can share one base type. Each subclass
    /// narrows it with "as" in its setter.
    /// </summary>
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
            // "as" yields null for any delegate that is not exactly System.Action. Such a value is
            // stored as null, and DoAction then throws NullReferenceException.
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

    /// <summary>
    /// The argument is stored with the timer and passed to the action only when DoAction runs. The
    /// value held at that moment is the one used.
    /// </summary>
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

    /// <summary>
    /// Same pattern as the one-argument version: the setter keeps only a System.Action&lt;T, U&gt;,
    /// and the arguments are held until DoAction.
    /// </summary>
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
    /// <summary>
    /// Both heads are fixed at construction and read-only afterwards. T is a reference type, so
    /// either may be null.
    /// </summary>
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
#endregion
