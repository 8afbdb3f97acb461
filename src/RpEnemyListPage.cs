/*
 * Enemy page of the relation panel, fetching one page of enemies over HTTP into a UIGridItemList.
 * The name, level and state header buttons pick sort types 1, 4 and 3, and each resets to page 1
 * before requesting, as does a toggle change; page changes re-request with the current state.
 * Unlike the blacklist page, onShow keeps the previous sort type and page. Responses with result 1
 * replace the inherited dataList and refresh the grid, and every response closes the
 * OperatingPanel opened on show.
 */
using System;

using UnityEngine;
using LitJson;

/// <summary>
/// 仇人页
/// </summary>
public class RpEnemyListPage : RelationPageBase
{
	private GameObject searchBtn;
	private GameObject nameBtn;
	private GameObject levelBtn;
	private GameObject stateBtn;    //状态排序
	private UIToggle toggle;
	private UIGridItemList<RpEnemyListItem> itemList;
    
    /// <summary>
    /// Starts at 1 and keeps whatever the last header button chose across hides and shows.
    /// </summary>
    private int sortType = 1;   //排序类型
	
	public RpEnemyListPage(GameObject go,GameObject pageCtrlGO) : base(go,pageCtrlGO)
	{
	}
	
	protected override void OnConfig()
	{
		base.OnConfig();
		
		searchBtn = GetChild("searchBtn");
		nameBtn = GetChild("titleBox/nameBtn");
		levelBtn = GetChild("titleBox/levelBtn");
		stateBtn = GetChild("titleBox/stateBtn");
		toggle = GetChild("checkBox").GetComponent<UIToggle>();
		
		itemList = new UIGridItemList<RpEnemyListItem>(GetChild("itemList"));

		// The toggle is hidden, yet addEvents still attaches its change handler.
		toggle.gameObject.SetActive(false);
	}
	
	protected override void OnDispose()
	{
		base.OnDispose();
		
		itemList.Dispose();
		searchBtn = null;
		nameBtn = null;
		levelBtn = null;
		stateBtn = null;
		toggle = null;
		itemList = null;
	}
	
	protected override void addEvents()
	{
		UIEventListener.Get(searchBtn).onClick = OnSearchBtnClick;
		UIEventListener.Get(nameBtn).onClick = OnNameBtnClick;
		UIEventListener.Get(levelBtn).onClick = OnLevelBtnClick;
		UIEventListener.Get(stateBtn).onClick = OnStateBtnClick;
		toggle.onChange.Add(new EventDelegate(OnToggleChanged));
	}
	
	protected override void removeEvents()
	{
		UIEventListener.Get(searchBtn).onClick = null;
		UIEventListener.Get(nameBtn).onClick = null;
		UIEventListener.Get(levelBtn).onClick = null;
		UIEventListener.Get(stateBtn).onClick = null;
		// Clear drops every delegate on the toggle, not only the one added in addEvents.
		toggle.onChange.Clear();
	}
	
	protected override void onShow()
	{
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);

        RequestHttp();
        itemList.SetActive(false);
    }
	
	protected override void onPageChanged()
	{
		RequestHttp();
    }

    protected void RequestHttp()
    {
        NetworkUpdater.Instance.HttpReqGetEnemyList(OnHttpResult, pageCtrl.page, sortType);
    }
	
	/// <summary>
	/// Search only pops the fixed message; no request is sent.
	/// </summary>
	private void OnSearchBtnClick(GameObject go)
	{
		PopMessageItemMgr.Instance.ShowMsg("功能未开放!");
	}
	
	private void OnNameBtnClick(GameObject go)
	{
		sortType = 1;
        pageCtrl.page = 1;
        RequestHttp();
	}
	
	private void OnLevelBtnClick(GameObject go)
	{
		sortType = 4;
		pageCtrl.page = 1;
        RequestHttp();
    }
	
	private void OnStateBtnClick(GameObject go)
	{
		sortType = 3;
		pageCtrl.page = 1;
        RequestHttp();
	}
	
	private void OnToggleChanged()
	{
		pageCtrl.page = 1;
        RequestHttp();
    }


    private void OnHttpResult(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

        // Any result other than 1 leaves the previous rows on screen.
        int result = int.Parse(json["result"].ToString()); 
        if (result == 1)    {
            if (!itemList.isActived)  {
                itemList.SetActive(true);
            }
            int page = int.Parse(json["page"].ToString()); //当前页数
            int totalNum = int.Parse(json["total"].ToString());  //总条数
            
            SetTotalNum(totalNum);

            dataList.Clear();  
            JsonData signList = json["list"];
            for (int i = 0; i < signList.Count; i++) {
                dataList.Add(signList[i]);
            }
            // The tip label is shown only when the page has zero rows.
            tipLb.gameObject.SetActive(signList.Count < 1);

            itemList.SetDataList(dataList);
        }
    }
}
