/*
 * A pop-up menu that hides itself when selection moves outside it. Showing the menu makes it the
 * selected object. While it is active, losing selection restarts a timer whose callback hides the
 * menu unless the newly selected object is the menu or one of its descendants.
 */
using UnityEngine;

public class UIPopMenuBase : UIBaseItem
{
    uint timerId;
    int interval = 100;

    public UIPopMenuBase(GameObject go)
        : base(go)
    {
        // The menu starts hidden until SetActive(true).
        go.SetActive(false);
    }

    public void SetActive(bool value)
    {
        // The menu is selected before it becomes active, so a later deselect is reported to
        // OnSelect.
        if (value)
            UICamera.selectedObject = gameObject;

        base.SetActive(value);
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);

        if (value)
            UIEventListener.Get(gameObject, true).onSelect = OnSelect;
        else
            UIEventListener.Get(gameObject, true).onSelect = null;
    }

    protected void OnSelect(GameObject go, bool isSelect)
    {
        if (!isSelect)
        {
            // Any pending timer is removed first, so only one check is ever waiting.
            if (timerId > 0)
            {
                TimerHeap.DelTimer(timerId);
            }
            timerId = TimerHeap.AddTimer(0, interval, OnTimer);
        }
    }

    void OnTimer()
    {
        // The timer is removed in its own callback, so each AddTimer leads to at most one check.
        TimerHeap.DelTimer(timerId);
        timerId = 0;

        if (!Contains(UICamera.selectedObject))
        {
            SetActive(false);
        }
    }

    protected bool Contains(GameObject target)
    {
        if (target == null) return false;
    
        if (gameObject == null) return false;

        // Walks from target up through GetParent to the root, looking for the menu's own object.
        for (GameObject go = target; go != null; go = GetParent(go))
        {
            if (go == gameObject) return true;
        }
        return false;
    }

}
