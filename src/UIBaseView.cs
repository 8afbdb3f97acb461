/*
 * Base for views bound to a display object. SetDisplayObject points an OPLogicBase at the object
 * and calls InitView, where subclasses look up their children. Show attaches events, refreshes,
 * then activates. Hide detaches events, then deactivates. Dispose detaches events and destroys the
 * object immediately.
 */
using System;

/// <summary>
/// 视图基类
/// </summary>
public class UIBaseView : IDisposable , IDisplayOjbect
{
    protected OPLogicBase _opLogicBase;


    public UnityEngine.GameObject DisplayObject { get; set; }

    public virtual void SetDisplayObject(UnityEngine.GameObject displayObj)
    {
        // Created once and reused, so binding a new object only points it at the new object.
        if (_opLogicBase == null)
            _opLogicBase = new OPLogicBase();
        _opLogicBase.m_gameObj = displayObj;
        this.DisplayObject = displayObj;
        InitView();
    }

    protected virtual void InitView()
    {
    
    }
    public virtual void Refresh()
    {
    }
    public virtual void Show(object arg = null){
        AddEvent();
        Refresh();
        if (this.DisplayObject != null)
            this.DisplayObject.SetActive(true);
    }
    public virtual void Hide(object arg = null){
        RemoveEvent();
        if (this.DisplayObject!= null)
            this.DisplayObject.SetActive(false);
    }
    protected virtual void AddEvent()
    {
    }
    protected virtual void RemoveEvent()
    {
    }
    public virtual void Dispose()
    {
        RemoveEvent();
        if (_opLogicBase != null)
        {
            _opLogicBase.m_gameObj = null;
            _opLogicBase = null;
        }
        if (this.DisplayObject != null)
        {
            // The parent is cleared before DestroyImmediate so the object leaves its hierarchy.
            this.DisplayObject.transform.parent = null;
            UnityEngine.Object.DestroyImmediate(this.DisplayObject);
            this.DisplayObject = null;
        }
    }
}
