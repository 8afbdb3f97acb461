/*
 * Pager with previous and next buttons and a "page/total" label. The page and totalPage setters
 * both go through SetPage, which clamps the page to 1..totalPage, updates the label and buttons,
 * then calls onChanged. With showMode true the buttons are disabled at the ends; with false they
 * are hidden instead. Click handlers are attached only while the pager is active.
 */
using UnityEngine;

/**
 * 实现UIPageCtrlBox控件
 * 2014-02-27 V1.0
 */
public class UIPageCtrlBox : UIBaseItem
{
    private UIButton prevBtn;
    private UIButton nextBtn;
    private UILabel label;

    /// <summary>
    /// Pages are counted from 1.
    /// </summary>
    private int mPage = 1;
    private int mTotalPage = 1;

    /// <summary>
    /// Chooses between disabling and hiding the end buttons in SetPage.
    /// </summary>
    public bool showMode = true;

    public EventDelegate.Callback onChanged;

    public UIPageCtrlBox(GameObject go)
        : base(go)
    { }

    protected override void OnConfig()
    {
        base.OnConfig();
        prevBtn = GetChild("prevBtn").GetComponent<UIButton>();
        nextBtn = GetChild("nextBtn").GetComponent<UIButton>();
        label = GetChild("Label").GetComponent<UILabel>();
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public void UpdateEvents()
    {
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        // Handlers are cleared first, so deactivation leaves no handler behind.
        UIEventListener.Get(prevBtn.gameObject).onClick = null;
        UIEventListener.Get(nextBtn.gameObject).onClick = null;
        if (value)
        {
            UIEventListener.Get(prevBtn.gameObject).onClick = OnPrevBtnClick;
            UIEventListener.Get(nextBtn.gameObject).onClick = OnNextBtnClick;
        }
    }

    public int page
    {
        get { return mPage; }
        set
        {
            // Setting the current page again does nothing and does not call onChanged.
            if (mPage != value)
            {
                SetPage(value);
            }
        }
    }

    public int totalPage
    {
        get { return mTotalPage; }
        set
        {
            // Zero or negative totals are ignored, so a total of 3 stays 3 when 0 is set. A new
            // total re-clamps the current page: page 5 with a new total of 2 becomes page 2 and
            // fires onChanged.
            if (value > 0 && mTotalPage != value)
            {
                mTotalPage = value;
                SetPage(mPage);
            }
        }
    }

    void OnPrevBtnClick(GameObject go)
    {
        SetPage(page - 1);
    }

    void OnNextBtnClick(GameObject go)
    {
        SetPage(page + 1);
    }

    protected void SetPage(int ipage)
    {
        // With a total of 3, next on page 3 asks for 4, which clamps back to 3.
        if (ipage < 1)
        {
            ipage = 1;
        }
        else if (ipage > totalPage)
        {
            ipage = totalPage;
        }
        mPage = ipage;
        label.text = string.Format("{0}/{1}", ipage, totalPage);
        if (showMode)
        {
            prevBtn.isEnabled = ipage > 1;
            nextBtn.isEnabled = ipage < totalPage;
        }
        else
        {
            prevBtn.gameObject.SetActive(ipage > 1);
            nextBtn.gameObject.SetActive(ipage < totalPage);
        }
        // Fires on every SetPage call, including clicks that clamp to the page already shown.
        if (onChanged != null) onChanged();
    }
}
