/*
 * Personal center for a user id held in m_data, defaulting to the local player's UID. Four tab
 * buttons plus the open-like button map by list index onto five pages, so button i shows page i.
 * ShowTabPage hands every page the same m_data, activates only the chosen one and sends an
 * analytics event for the first four. Closing while viewing someone else reopens the panel on the
 * local player.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using System.Linq;

// 个人中心
public class PersonalCenterPanel : Mediator
{
    private GameObject bgframe;
    private GameObject closeBtn;
    private GameObject likeCloseBtn;
    private List<GameObject> tabBtnList;
    private List<UIBaseItem> tabPageList;


	/// <summary>
	/// Analytics event names indexed by tab; index 4, the like page, has no entry and sends no
	/// event.
	/// </summary>
	private List<string> umengList = new List<string>(){
		"personalcenter_01",
		"personalcenter_02",
		"personalcenter_03",
		"personalcenter_04"
	};

    public PersonalCenterPanel()
    {
        tabIndex = -1;
    }

    public override void Init()
    {
        bgframe = GetChild("BG");
        closeBtn = GetChild("closeBtn");
        // The open-like button sits inside the home page but is appended as the fifth tab button,
        // so it maps to PcLikePage at index 4.
        GameObject openLikeBtn = GetChild("BG/homePage/likeBox/openLikeBtn");
        likeCloseBtn = GetChild("BG/likePage/likeBox/closeLikeBtn");

        int count = 4;
        tabBtnList = new List<GameObject>();
        for (int i = 1; i <= count; i++)
        {
            GameObject btn = GetChild(string.Format("BG/tabBtnList/Grid/tabBtn ({0})", i));
            GameObject sprte = GetChild(btn, "Sprite");
            sprte.SetActive(true);
            tabBtnList.Add(btn);
        }
        tabBtnList.Add(openLikeBtn);

        tabPageList = new List<UIBaseItem>();
        tabPageList.Add(new PcHomePage(GetChild("BG/homePage")));
        tabPageList.Add(new PcPhotoPage(GetChild("BG/photoPage")));
        tabPageList.Add(new MilitaryExploitsPage(GetChild("BG/militaryExploitsPage")));
        tabPageList.Add(new MessageBoardPage(GetChild("BG/messageBoardPage")));
        tabPageList.Add(new PcLikePage(GetChild("BG/likePage")));

        // The second tab button, which maps to the photo page, is hidden.
        tabBtnList[1].SetActive(false);
    }

    protected override void OnDispose()
    {
        foreach (UIBaseItem page in tabPageList)
        {
            page.Dispose();
        }
        base.OnDispose();

        bgframe = null;
        closeBtn = null;
        tabBtnList = null;
        tabPageList = null;
    }

    protected override void OnShow()
    {
        base.OnShow();

        // Opening the personal center closes the friend search and relation panels.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.FindFriendPopPanel);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.RelationPanel);

        UIEventListener.Get(closeBtn, true).onClick = this.OnReturnBtnClick;
        UIEventListener.Get(likeCloseBtn, true).onClick = this.OnLikeCloseBtnClick;
        foreach (GameObject one in tabBtnList)
        {
            UIEventListener.Get(one, true).onClick = this.OnTabClick;
        }

        // Null m_data means the local player's own page; later code casts m_data to string, so it
        // must be a uid string.
        if (m_data == null)
        {
            m_data = LocalDataMgr.UID;
        }

        UIToggle toggle = tabBtnList[0].GetComponent<UIToggle>();
        toggle.value = true;
        ShowTabPage(0);
    }

    protected override void OnHide()
    {
        base.OnHide();
        tabIndex = -1;
        foreach(UIBaseItem page in tabPageList)
        {
            page.SetActive(false);
        }

        UIEventListener.Get(closeBtn, true).onClick = null;
        foreach (GameObject one in tabBtnList)
        {
            UIEventListener.Get(one, true).onClick = null;
        }
    }

    private void OnReturnBtnClick(GameObject go)
    {
        OnCloseBtnClick(go);
        // When viewing someone else's page, closing returns to the local player's own personal
        // center.
        if (m_data == null || (string)m_data == LocalDataMgr.UID)
        {
            return;
        }
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PersonalCenterPanel, LocalDataMgr.UID);
    }

    private void OnLikeCloseBtnClick(GameObject go)
    {
        // Closing the like page goes back to the home page.
        ShowTabPage(0);
    }

    #region tabPage
    private int tabIndex = -1;

    private void OnTabClick(GameObject go)
    {
        ShowTabPage(tabBtnList.IndexOf(go));
    }

    private void ShowTabPage(int index)
    {
        // IndexOf returns -1 for a button not in the list, and any out-of-range index falls back
        // to the home page.
        if (index < 0 || index >= tabPageList.Count)
        {
            index = 0;
        }

        tabIndex = index;
        for (int i = 0; i < tabPageList.Count; i++)
        {
			bgframe.transform.localScale = Vector3.one;

            UIBaseItem page = tabPageList[i];
            // Every page receives m_data on each switch, not only the one being shown.
            page.SetData(m_data);
            page.SetActive(i == index);
        }

		if (index < umengList.Count) {
			Umeng.Analytics.Event (umengList [index]);
		}
    }

    #endregion

}
