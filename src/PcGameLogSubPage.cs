/*
 * Loads the game log for the uid passed in as data and lists each entry in a scroll grid. onShow
 * hides the grid, shows the operating overlay and sends the request. OnHttpResult closes the
 * overlay and, on result 1, copies every element of the reply's list array into the reused
 * dataList and binds it to the grid.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class PcGameLogSubPage : UIBaseItem
{
    private UIGridItemList<PcGameLogListItem> itemList;
    private List<object> dataList;
    private string currUid;

    public PcGameLogSubPage(GameObject go)
        : base(go)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        dataList = new List<object>();
        itemList = new UIGridItemList<PcGameLogListItem>(GetChild("Scroll View/itemList"));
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
        // With null data nothing is requested and the grid stays hidden.
        itemList.SetActive(false);
        if (data != null)
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
            currUid = (string)data;
            NetworkUpdater.Instance.HttpReqGetGameLogList(OnHttpResult, currUid);
        }
    }
    #endregion

    protected void onHide()
    {
    }



    protected void OnHttpResult(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            if (!itemList.isActived)
                itemList.SetActive(true);
            // Cleared first, so a repeated show replaces the previous entries instead of appending
            // to them.
            dataList.Clear();
            JsonData list = json["list"];
            for (int i = 0; i < list.Count; i++)
            {
                dataList.Add(list[i]);
            }
            itemList.SetDataList(dataList);
        }
    }
}
