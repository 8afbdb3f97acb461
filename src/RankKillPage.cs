/*
 * Shows the kill ranking list with day, week and total tabs, fetching each list over HTTP and
 * caching it per tab. It works like the fans page: a tab change sends an analytics event and then
 * either requests fresh data or redisplays the cached list, and OnHttpResult rebuilds the page's
 * list when result is 1. Unlike the fans page, OnConfig keeps all tab buttons visible.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 实战排行榜分页
/// </summary>
public class RankKillPage : RankPageBase
{
    private UIGridItemList<RankKillListItem> itemList;
    private Dictionary<String, int> indexMap;
    private List<string> umengList;

    private enum KeyNames
    {
        /// <summary>
        /// Response field names; each ordinal is a slot in the index array given to each row's
        /// ParseJson.
        /// </summary>
        rank,
        uid,
        username,
        sex,
        head,
        head_image,
        head_image_version,
        value,
        sum
    }

    public RankKillPage(GameObject go)
        : base(go)
    {
        List<string> t = new List<string>();
        /// <summary>
        /// ranklist_10    实战胜场日榜 切换TAB
        /// </summary>
        t.Add("ranklist_10");
        /// <summary>
        /// ranklist_11    实战胜场周榜 切换TAB
        /// </summary>
        t.Add("ranklist_11");
        /// <summary>
        /// ranklist_12    实战胜场总榜 切换TAB
        /// </summary>
        t.Add("ranklist_12");
        umengList = t;
    }

    #region BaseMethod

    protected override void OnConfig()
    {
        base.OnConfig();
        itemList = new UIGridItemList<RankKillListItem>(GetChild("Scroll View/itemList"));
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        itemList.Dispose();
        itemList = null;
    }

    protected override void onShow()
    {
        this.ShowTabPage(2);
    }

    #endregion
    #region EventFunction

    private void OnHttpResult(JsonData json)
    {
        UIManager.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            if (!itemList.isActived)
            {
                itemList.SetActive(true);
            }
            List<RankBaseVo> list = dataList[this.pageIndex];
            list.Clear();
            JsonData keyJdata = json["keys"];
            JsonData sourceJdata = json["values"];
            int[] indexs = new int[keyJdata.Count];
            if (this.indexMap == null)
            {
                this.indexMap = new Dictionary<string, int>();

                foreach (KeyNames it in Enum.GetValues(typeof(KeyNames)))
                {
                    indexMap.Add(it.ToString(), (int)it);
                }
            }
            for (int i = 0; i < keyJdata.Count; i++)
            {
                string key = keyJdata[i].ToString();
                // Example: keys [rank, uid, ...] gives indexs[0] = 0 and indexs[1] = 1. A key
                // missing from KeyNames, or fewer keys than the highest ordinal needs, makes this
                // step throw.
                indexs[indexMap[key]] = i;
            }
            for (int i = 0; i < sourceJdata.Count; i++)
            {
                // RankFansVo is used because RankKillListItem inherits RankFansListItem.SetData,
                // which only fills rows from that type.
                RankFansVo vo = new RankFansVo();
                vo.type = this.pageIndex;
                vo.ParseJson(indexs, sourceJdata[i]);
                list.Add(vo);
            }

            itemList.SetDataList<RankBaseVo>(list);
        }
    }

    protected override void ShowTabPage(int index)
    {
        base.ShowTabPage(index);
        Umeng.Analytics.Event(umengList[index]);
        index = this.pageIndex;
        // UpdateTime is called before the request is sent; when IsTimeout is false, the list
        // cached in dataList for this tab is shown with no request.
        if (IsTimeout(index))
        {
            UpdateTime(index);

            UIManager.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
            itemList.SetActive(false);

            // Tab 1 asks for the week list, tab 2 for the total list, and any other tab for the
            // day list.
            if (index == 1)
            {
                NetworkUpdater.Instance.HttpReqGetKillWeekRankList(OnHttpResult);
            }
            else if (index == 2)
            {
                NetworkUpdater.Instance.HttpReqGetKillRankList(OnHttpResult);
            }
            else
            {
                NetworkUpdater.Instance.HttpReqGetKillDayRankList(OnHttpResult);
            }
        }
        else
        {
            itemList.SetDataList<RankBaseVo>(dataList[index]);
        }
    }

    #endregion
}
