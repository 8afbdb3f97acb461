/*
 * Fans page of the relation panel, fetching one page of followers over HTTP into a UIGridItemList.
 * The name, level and state buttons choose sort types 1, 2 and 5, each resetting to page 1 before
 * requesting; a toggle change does the same without changing the sort. onShow shows the
 * OperatingPanel and requests with the retained page and sort type, and OnHttpResult closes it
 * and, on result 1, replaces dataList and refreshes the grid.
 */
using System;

using UnityEngine;
using LitJson;

/// <summary>
/// 粉丝页
/// </summary>
public class RpFansListPage : RelationPageBase
{
	private GameObject nameBtn;
	private GameObject levelBtn;
	private GameObject stateBtn;    //状态排序
	private UIToggle toggle;
	private UIGridItemList<RpFansListItem> itemList;
    
    /// <summary>
    /// Kept across shows; only the header buttons change it.
    /// </summary>
    private int sortType = 1;   //排序类型
	
	public RpFansListPage(GameObject go,GameObject pageCtrlGO) : base(go,pageCtrlGO)
	{
	}
	
	protected override void OnConfig()
	{
		base.OnConfig();
		
		nameBtn = GetChild("titleBox/nameBtn");
		levelBtn = GetChild("titleBox/levelBtn");
		stateBtn = GetChild("titleBox/stateBtn");
		toggle = GetChild("checkBox").GetComponent<UIToggle>();

		// Forced unchecked and hidden here, though addEvents still attaches its change handler.
		toggle.value = false;
		toggle.gameObject.SetActive(false);
		
		itemList = new UIGridItemList<RpFansListItem>(GetChild("itemList"));
	}
	
	protected override void OnDispose()
	{
		base.OnDispose();
		
		itemList.Dispose();
		nameBtn = null;
		levelBtn = null;
		stateBtn = null;
		toggle = null;
		itemList = null;
	}
	
	protected override void addEvents()
	{
		UIEventListener.Get(nameBtn).onClick = OnNameBtnClick;
		UIEventListener.Get(levelBtn).onClick = OnLevelBtnClick;
		UIEventListener.Get(stateBtn).onClick = OnStateBtnClick;
		toggle.onChange.Add(new EventDelegate(OnToggleChanged));
	}
	
	protected override void removeEvents()
	{
		UIEventListener.Get(nameBtn).onClick = null;
		UIEventListener.Get(levelBtn).onClick = null;
		UIEventListener.Get(stateBtn).onClick = null;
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
        // Unlike the follow page, the toggle value is not sent; only page and sort type go to the
        // server.
        NetworkUpdater.Instance.HttpReqGetFansList(OnHttpResult, pageCtrl.page, sortType);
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
		sortType = 5;
		pageCtrl.page = 1;
        RequestHttp();
	}
	
	private void OnToggleChanged()
	{
		pageCtrl.page = 1;
        RequestHttp();
    }

    /// <summary>
    /// The OperatingPanel is closed before the result is checked, so a reply with any other result
    /// also removes it.
    /// </summary>
    private void OnHttpResult(JsonData json)
    {

        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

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
            // Zero rows show the tip label; any rows hide it.
            tipLb.gameObject.SetActive(signList.Count < 1);

            itemList.SetDataList(dataList);
        }
    }
}
