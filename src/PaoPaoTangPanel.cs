/*
 * Panel with three tab buttons and three matching pages, of which only the first button stays
 * visible after Init. OnShow binds the close button, the background block and the tab buttons,
 * then opens page 0. OnHide resets the tab index, deactivates every page and clears the close and
 * tab handlers. A tab click finds the page by the button's position in tabBtnList, so the two
 * lists must stay in the same order.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PaoPaoTangPanel : Mediator
{
    GameObject blockBtn;
    GameObject closeBtn;
    List<GameObject> tabBtnList;
    List<UIBaseItem> tabPageList;
    /// <summary>
    /// -1 means no tab is shown; OnHide resets it to this value.
    /// </summary>
    int tabIndex = -1;

    public PaoPaoTangPanel()
    { }

    public override void Init()
    {
        showMode = UIShowMode.destroy;


        blockBtn = GetChild("Block");
        closeBtn = GetChild("frame/closeBtn");
        tabBtnList = new List<GameObject>();
        tabBtnList.Add(GetChild("frame/tabBtnBox/button (1)"));
        tabBtnList.Add(GetChild("frame/tabBtnBox/button (2)"));
        tabBtnList.Add(GetChild("frame/tabBtnBox/button (3)"));

        tabPageList = new List<UIBaseItem>();

        tabPageList.Add(new PptAwardPage(GetChild("frame/frame/awardPage")));
        tabPageList.Add(new PptWechatPage(GetChild("frame/frame/wechatPag")));
        tabPageList.Add(new PptGiftPage(GetChild("frame/frame/giftPage")));

        // With these two buttons hidden, only the award tab can be chosen by clicking.
        tabBtnList[1].SetActive(false);
        tabBtnList[2].SetActive(false);
    }

    protected override void OnDispose()
    {
        // Only clears the list of references; the button objects themselves are not destroyed
        // here.
        tabBtnList.Clear();
        for (int i = 0; i < tabPageList.Count; i++)
        {
            tabPageList[i].Dispose();
        }
        base.OnDispose();

        blockBtn = null;
        closeBtn = null;
        tabBtnList = null;
        tabPageList = null;
    }

    protected override void OnShow()
    {
        base.OnShow();
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(blockBtn).onClick = OnCloseBtnClick;
        for (int i = 0; i < tabBtnList.Count; i++)
        {
            UIEventListener.Get(tabBtnList[i]).onClick = OnTabClick;
        }
        ShowTabPage(0); // 默认第一个tab
    }

    protected override void OnHide()
    {
        base.OnHide();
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

    void OnTabClick(GameObject go)
    {
        // An object that is not in the list gives -1, which ShowTabPage turns into tab 0.
        int index = tabBtnList.IndexOf(go);
        ShowTabPage(index);
    }

    void ShowTabPage(int index)
    {
        if (index < 0 || index >= tabPageList.Count)
        {
            index = 0;
        }
        tabIndex = index;

        for (int i = 0; i < tabPageList.Count; i++)
        {
            bool isShow = i == index;
            // Calls SetActive only when the state changes, so the page that is already shown is
            // not activated again.
            if (isShow != tabPageList[i].isActived)
            {
                tabPageList[i].SetActive(isShow);
            }
        }
    }
}
