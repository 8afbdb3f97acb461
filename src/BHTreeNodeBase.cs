/*
 * Base node for selectors and sequences. It tracks a private status through Start, Running, End
 * and Dispose. It advances an optional FrameTick during Update while the tick is enabled, and
 * releases that tick on OnEnd or Dispose. Dispose also disposes every child recursively and nulls
 * the list.
 */
using System;
using System.Collections.Generic;

public class BHTreeNodeBase : IDisposable
{
    private BHTreeNodeStatus status;
    protected List<BHTreeNodeBase> childs;
    protected FrameTick tick;
    public BHTreeNodeBase()
    {
        childs = new List<BHTreeNodeBase>();
    }

    public virtual void OnBegin()
    {
        this.status = BHTreeNodeStatus.Start;
    }

    public virtual void Update()
    {
        if (this.status != BHTreeNodeStatus.Running)
        {
            this.status = BHTreeNodeStatus.Running;
        }

        // tick may be null; subclasses such as the skill selector set it.
        if (tick != null && tick.Enabled)
        {
            tick.Update();
        }
    }

    public virtual void OnEnd()
    {
        this.status = BHTreeNodeStatus.End;
        if (tick != null)
        {
            tick.Dispose();
            tick = null;
        }
    }

    public virtual void Dispose()
    {
        this.status = BHTreeNodeStatus.Dispose;
        if (this.childs != null)
        {
            for (int i = 0, tempCount = childs.Count; i < tempCount; ++i)
            {
                childs[i].Dispose();
            }
            this.childs.Clear();
            this.childs = null;
        }
        if (tick != null)
        {
            tick.Dispose();
            tick = null;
        }
    }
}
