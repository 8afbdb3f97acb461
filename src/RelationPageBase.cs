/*
 * Base page for the relation panel's tabs. Each page gets its own UIPageCtrlBox wrapping the pager
 * GameObject passed in. On activation the pager is reset to page 1 and its change callback is
 * routed to onPageChanged, then addEvents and onShow run; deactivation reverses these steps.
 * SetTotalNum turns an item count into a page count at six items per page and reports the change
 * to the owner through onTotalChanged with this page's pageIndex.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * RelationPanel按钮对应的页面
 */
public class RelationPageBase : UIBaseItem
{
    protected string currUid;
    protected List<object> dataList = new List<object>();
    public UIPageCtrlBox pageCtrl; // 页码
    protected UILabel tipLb; // 数据为空的时候显示

    public int totalCount; 
    public OnTotalChanged onTotalChanged;

    public int pageIndex;

    public RelationPageBase(GameObject go, GameObject pageCtrlGO)
    {
        pageCtrl = new UIPageCtrlBox(pageCtrlGO);
        // The GameObject is assigned directly instead of being passed to a base constructor.
        this.gameObject = go;
    }
    public void SetTotalNum(int count)
    {
        // Rounds up to whole pages: 13 items give 2.17, which floors to 2 and then becomes 3; 12
        // items give exactly 2. A count of 0 gives 0, which the totalPage setter ignores, so the
        // pager keeps its previous total.
        float f = count / (float)6;
        int num = Mathf.FloorToInt(f);
        if (f != num) num++;
        pageCtrl.totalPage = num;
        totalCount = count;
        // Passes pageIndex, which the owner sets to this page's tab position before counts arrive.
        if (onTotalChanged != null) onTotalChanged(pageIndex);
    }
    protected override void OnConfig()
    {
        base.OnConfig();
        tipLb = GetChild("Label").GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        tipLb = null;
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            // Set before onChanged is attached, so resetting to page 1 after an earlier hide does
            // not call onPageChanged.
            pageCtrl.page = 1;
            pageCtrl.onChanged = onPageChanged;
            addEvents();
            onShow();
        }
        else
        {
            pageCtrl.onChanged = null;
            removeEvents();
            onHide();
        }
    }

    protected virtual void addEvents() { }

    protected virtual void removeEvents() { }

    protected virtual void onShow() { }

    protected virtual void onHide() { }

    protected virtual void onPageChanged() { }
}
