/*
 * Follow page of the relation panel, fetching one page of followed players over HTTP into a
 * UIGridItemList. The name, level and state buttons choose sort types 1, 2 and 3, and they and the
 * toggle reset to page 1 before requesting; the toggle's value is also sent with every request.
 * The "update_follow_list" event and page changes re-request the current page. OnHttpResult logs
 * the raw JSON, closes the OperatingPanel opened on show and, on result 1, replaces dataList and
 * refreshes the grid.
 */
using System;

using UnityEngine;
using LitJson;

public class RpFollowListPage : RelationPageBase
{
	private GameObject searchBtn;
	private GameObject nameBtn;
	private GameObject levelBtn;
	private GameObject stateBtn;    //状态排序
	private UIToggle toggle;
	private UIGridItemList<RpFollowListItem> itemList;
    
    private int sortType = 1;   //排序类型
	
	public RpFollowListPage(GameObject go,GameObject pageCtrlGO) : base(go,pageCtrlGO)
	{
	}
	
	protected override void OnConfig()
	{
		base.OnConfig();
		
		searchBtn = GetChild("searchBtn");
		nameBtn = GetChild("titleBox/nameBtn");
		levelBtn = GetChild("titleBox/levelBtn");
		stateBtn = GetChild("titleBox/stateBtn");
		// Unlike the enemy and fans pages, the toggle is not hidden or reset here, and its value
		// feeds each request.
		toggle = GetChild("checkBox").GetComponent<UIToggle>();

		itemList = new UIGridItemList<RpFollowListItem>(GetChild("itemList"));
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
		
		// Lets other code trigger a reload by raising "update_follow_list"; removeEvents takes the
		// listener off again.
		Singleton<EventManager>.Instance.AddEventListener("update_follow_list",OnUpdateList);
	}
	
	protected override void removeEvents()
	{
		UIEventListener.Get(searchBtn).onClick = null;
		UIEventListener.Get(nameBtn).onClick = null;
		UIEventListener.Get(levelBtn).onClick = null;
		UIEventListener.Get(stateBtn).onClick = null;
		toggle.onChange.Clear();
		
		Singleton<EventManager>.Instance.RemoveEventListener("update_follow_list",OnUpdateList);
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
        // The fourth argument is the toggle's checked state, so switching it changes the query as
        // well as resetting the page.
        NetworkUpdater.Instance.HttpReqGetFollowList(OnHttpResult, pageCtrl.page, sortType, toggle.value);
    }
	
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
		sortType = 2;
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
	
	private void OnUpdateList(object sender,EventArgs e)
	{
		RequestHttp();
	}

	private void OnHttpResult(JsonData json)
    {
        // Logs the full response text before any field is read.
        Debug.Log(json.ToString());

        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

        int result = int.Parse(json["result"].ToString()); 
        if (result == 1)     {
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
            // The tip label shows only for an empty list.
            tipLb.gameObject.SetActive(signList.Count < 1);

            itemList.SetDataList(dataList);
        }
    }
}
