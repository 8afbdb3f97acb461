/*
 * Shows how many likes a user has and the list of users who liked them. onShow resolves the uid
 * (the local user when data is null), resets the count and hides the list, then requests page 1 of
 * the overall like list. The two tab buttons request page 1 of the weekly or the overall list.
 * Every response goes through OnHttpLikeListResult, which closes the operating panel and updates
 * the count. It fills the grid only when the returned page equals ipage.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class PcLikePage : UIBaseItem
{
    protected string currUid;
    protected int tabIndex;
    protected int ipage; // 当前页
    protected int totalPage; // 总页数

    private UIGridItemList<PcLikeIconListItem> itemList;
    private UILabel countLb;

    private GameObject weekRankBtn;
    private GameObject totalRankBtn;

    public PcLikePage(GameObject go)
        : base(go)
    {}

    protected override void OnConfig()
    {
        base.OnConfig();

        countLb = GetChild("likeBox/countLb").GetComponent<UILabel>();
        itemList = new UIGridItemList<PcLikeIconListItem>(GetChild("listBox/itemList"));

        weekRankBtn = GetChild("likeBox/tabBtnList/tabBtn (1)");
        totalRankBtn = GetChild("likeBox/tabBtnList/tabBtn (2)");
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        itemList.Dispose();
        countLb = null;
        itemList = null;

        weekRankBtn = null;
        totalRankBtn = null;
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

    private void addEvents()
    {
        UIEventListener.Get(weekRankBtn, true).onClick = OnWeekRankBtn;
        UIEventListener.Get(totalRankBtn, true).onClick = OnTotalRankBtn;
    }

    private void removeEvents()
    {
        UIEventListener.Get(weekRankBtn, true).onClick = null;
        UIEventListener.Get(totalRankBtn, true).onClick = null;
    }

    private void onShow()
    {
        if (data == null)
        {
            currUid = LocalDataMgr.UID;
        }
        else
        {
            currUid = data.ToString();
        }

        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);

        countLb.text = "0";
        // The list stays hidden until a successful response arrives.
        itemList.SetActive(false);
        ipage = 1;
        NetworkUpdater.Instance.HttpReqGetLikeList(new HttpCallBack(OnHttpLikeListResult), currUid, ipage);
    }

    private void onHide()
    { }

    private void OnWeekRankBtn(GameObject go)
    {
        ipage = 1;
        // Tab requests do not open the operating panel, but the shared result handler still closes
        // it.
        NetworkUpdater.Instance.HttpReqGetWeekLikeList(new HttpCallBack(OnHttpLikeListResult), currUid, ipage);
    }

    private void OnTotalRankBtn(GameObject go)
    {
        ipage = 1;
        NetworkUpdater.Instance.HttpReqGetLikeList(new HttpCallBack(OnHttpLikeListResult), currUid, ipage);
    }

    private void OnHttpLikeListResult(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

        // Only result 1 updates anything; any other result leaves the count at its last value and
        // the list as it was.
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            if (!itemList.isActived)
            {
                itemList.SetActive(true);
            }

            countLb.text = json["like_num"].ToString();

            int page = int.Parse(json["page"].ToString());
            // A response whose page differs from ipage still sets the count but does not replace
            // the list.
            if (ipage == page)
            {
                // user_num gives how many entries to read from likes. Each raw JsonData entry
                // becomes one list item's data.
                int count = int.Parse(json["user_num"].ToString());

                List<object> dataList = new List<object>();
                for (int i = 0; i < count; i++)
                {
                    JsonData vo = json["likes"][i];
                    dataList.Add(vo);
                }

                itemList.SetDataList(dataList);
            }
        }
    }
}
