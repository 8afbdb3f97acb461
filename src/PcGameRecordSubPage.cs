/*
 * Routes activation to addEvents then onShow, and deactivation to removeEvents then onHide, in the
 * same pattern as the other sub-pages; every one of these handlers has an empty body, so the page
 * does nothing beyond the base activation.
 */
using System.Collections.Generic;
using UnityEngine;

public class PcGameRecordSubPage : UIBaseItem
{
    List<GameObject> tabBtnList;
    List<UIButton> tabBtnCSList;
    List<UIBaseItem> tabPageList;
    private int tabIndex = 0;


    public PcGameRecordSubPage(GameObject go)
        : base(go)
    {
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            addEvents();
            onShow();
        }
        else
        {
            removeEvents();
            onHide();
        }
    }
    #region Custom functions
    protected void addEvents()
    {
    }

    protected void removeEvents()
    {
    }

    protected void onShow()
    {
    }

    protected void onHide()
    {
    }

    protected void onPageChanged()
    {
    }
    #endregion
}
