/*
 * Blacklist page of the relation panel: fetches one page of entries over HTTP and shows them in a
 * UIGridItemList. onShow resets the sort type and page to 1, shows the OperatingPanel and sends
 * the request; OnHttpResult closes that panel and, when the result is 1, rebuilds the inherited
 * dataList from the JSON "list" and hands it to the grid. Page changes, the time button and the
 * "update_black_list" event each re-request with the current page and sort type.
 */
using System;

using UnityEngine;
using LitJson;

/// <summary>
/// 黑名单页
/// </summary>
public class RpBlackListPage : RelationPageBase
{
	private GameObject nameBtn;
	private GameObject timeBtn;
	private UIGridItemList<RpBlackListItem> itemList;
    
    /// <summary>
    /// Sent with every request; each handler wired on this page sets it to 1.
    /// </summary>
    private int sortType = 1;   //排序类型 1按时间 
	
	public RpBlackListPage(GameObject go,GameObject pageCtrlGO) : base(go,pageCtrlGO)
	{
	}
	
	protected override void OnConfig()
	{
		base.OnConfig();
		
		nameBtn = GetChild("titleBox/nameBtn");
        timeBtn = GetChild("titleBox/timeBtn");
		
		itemList = new UIGridItemList<RpBlackListItem>(GetChild("itemList"));
	}
	
	protected override void OnDispose()
	{
		base.OnDispose();
		
		itemList.Dispose();
		nameBtn = null;
		timeBtn = null;
		itemList = null;
	}
	
	protected override void addEvents()
	{
		// Only the time button gets a click handler here; nameBtn is looked up but left unwired.
		UIEventListener.Get(timeBtn).onClick = OnTimeBtnClick;
		
		Singleton<EventManager>.Instance.AddEventListener("update_black_list",OnUpdateList);
	}
	
	protected override void removeEvents()
	{
		UIEventListener.Get(timeBtn).onClick = null;
	
		Singleton<EventManager>.Instance.RemoveEventListener("update_black_list",OnUpdateList);
	}
	
	protected override void onShow()
	{
		sortType = 1;
		pageCtrl.page = 1;

        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);

        RequestHttp();
        // Hidden after the request is sent; OnHttpResult turns it back on once a result of 1
        // arrives.
        itemList.SetActive(false);
    }
	
	protected override void onPageChanged()
	{
		RequestHttp();
    }

    protected void RequestHttp()
    {
		NetworkUpdater.Instance.HttpReqGetBlackList(OnHttpResult, pageCtrl.page, sortType);
    }
	
	private void OnSearchBtnClick(GameObject go)
	{
		PopMessageItemMgr.Instance.ShowMsg("功能未开放!");
	}
	
	private void OnNameBtnClick(GameObject go)
	{
		sortType = 1;
		pageCtrl.page = 1;
	}
	
	private void OnTimeBtnClick(GameObject go)
	{
		sortType = 1;
		pageCtrl.page = 1;
		RequestHttp();
	}
	
	private void OnStateBtnClick(GameObject go)
	{
		sortType = 3;
		pageCtrl.page = 1;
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
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

        int result = int.Parse(json["result"].ToString()); 
        if (result == 1)    //成功
        {
            if (!itemList.isActived)  {
                itemList.SetActive(true);
            }
            int page = int.Parse(json["page"].ToString()); //当前页数            
            int totalNum = int.Parse(json["total"].ToString());  //总条数

            SetTotalNum(totalNum);

            // Clearing first keeps only this page's rows instead of appending them to the previous
            // page's.
            dataList.Clear();

            JsonData signList = json["list"];
            for (int i = 0; i < signList.Count; i++) {
                dataList.Add(signList[i]);
            }
            // The empty tip shows only for zero rows: a list of 0 entries shows it, 3 entries hide
            // it.
            tipLb.gameObject.SetActive(signList.Count < 1);

            itemList.SetDataList(dataList);
        }
    }
}
