/*
 * Hosts the five ranking pages behind five tab buttons and switches between them. Init pairs
 * button (i+1) under Grid with page i, in the order level, kill, fans, like, MVP. OnShow wires the
 * close and tab handlers and opens tab 0, and OnHide resets the selection, hides every page and
 * unhooks the handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankPanel : Mediator
{
    private GameObject closeBtn;
    private List<GameObject> tabBtnList;
    private List<RankPageBase> tabPageList;
    private List<UIButton> tabBtnCSList;
    # region BaseMethod

    private int tabIndex = -1;

    public override void Init()
    {
        base.showMode = UIShowMode.destroy;
        this.closeBtn = GetChild("closeBtn");
        tabBtnList = new List<GameObject>();
        tabBtnCSList = new List<UIButton>();
        // Button names are 1-based, so i = 0 finds button (1), which maps to tabPageList[0].
        for (int i = 0; i < 5; i++)
        {
            GameObject obj = GetChild(string.Format("Grid/button ({0})", i + 1));
            tabBtnList.Add(obj);
            tabBtnCSList.Add(obj.GetComponent<UIButton>());
        }

        tabPageList = new List<RankPageBase>();

        tabPageList.Add(new RankLevelPage(GetChild("frame/levelPage")));

        tabPageList.Add(new RankKillPage(GetChild("frame/killPage")));

        tabPageList.Add(new RankFansPage(GetChild("frame/fansPage")));

        tabPageList.Add(new RankLikePage(GetChild("frame/likePage")));

        tabPageList.Add(new RankMvpPage(GetChild("frame/mvpPage")));
    }

    protected override void OnDispose()
    {
        tabBtnList.Clear();

        for (int i = 0; i < tabPageList.Count; i++)
        {
            tabPageList[i].Dispose();
        }

        tabBtnCSList.Clear();

        base.OnDispose();
        this.closeBtn = null;
        this.tabBtnList = null;
        this.tabPageList = null;
        this.tabBtnCSList = null;
    }

    protected override void OnShow()
    {
        base.OnShow();
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        for (int i = 0; i < tabBtnList.Count; i++)
        {
            UIEventListener.Get(tabBtnList[i]).onClick = OnTabClick;
        }
        ShowTabPage(0);
    }

    protected override void OnHide()
    {
        base.OnHide();
        // -1 means no tab is selected until the next OnShow calls ShowTabPage(0).
        tabIndex = -1;
        for (int i = 0; i < tabPageList.Count; i++)
        {
            tabPageList[i].SetActive(false);
        }
        UIEventListener.Get(closeBtn).onClick = null;
        for (int i = 0; i < tabBtnList.Count; i++)
        {
            UIEventListener.Get(tabBtnList[i]).onClick = null;
        }
    }

    #endregion
    #region Event

    private void OnTabClick(GameObject go)
    {
        // IndexOf returns -1 for an object not in the list, which ShowTabPage treats as tab 0.
        ShowTabPage(tabBtnList.IndexOf(go));
    }

    #endregion
    #region Function

    private void ShowTabPage(int index)
    {
        // Out-of-range indexes fall back to tab 0 instead of failing.
        if (index < 0 || index >= tabPageList.Count)
        {
            index = 0;
        }
        tabIndex = index;
        for (int i = 0; i < tabPageList.Count; i++)
        {
            tabPageList[i].SetActive(i == index);
        }
        for (int i = 0; i < tabBtnCSList.Count; i++)
        {
            // The selected tab's button is disabled so it cannot be clicked again, and the others
            // are enabled. Example: index 2 disables button (3).
            tabBtnCSList[i].isEnabled = (i != index);
        }
    }

    #endregion
}
