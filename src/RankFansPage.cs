/*
 * Shows the fans ranking list on one page of the rank panel. A tab change sends an analytics event
 * and, when this page's cached data has timed out, hides the list, shows the loading panel and
 * requests the day, week or total list; otherwise it redisplays the cached list. OnHttpResult
 * closes the loading panel and, on result 1, rebuilds the current page's list from the response's
 * keys and values arrays.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 人气排行榜分页
/// </summary>
public class RankFansPage : RankPageBase
{
    private UIGridItemList<RankFansListItem> itemList;
    private Dictionary<String, int> indexMap;
    private List<string> umengList;

    private enum KeyNames
    {
        /// <summary>
        /// Each member's ordinal is its slot in the index array passed to ParseJson.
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

    public RankFansPage(GameObject go) : base(go) {
        // Event names by tab index: 0 day, 1 week, 2 total, so ShowTabPage can look one up by the
        // tab index.
        List<string> t = new List<string>();
        /// <summary>
        /// ranklist_04    人气日榜 切换TAB
        /// </summary>
        t.Add("ranklist_04");
        /// <summary>
        /// ranklist_05    人气周榜 切换TAB
        /// </summary>
        t.Add("ranklist_05");
        /// <summary>
        /// ranklist_06    人气总榜 切换TAB
        /// </summary>
        t.Add("ranklist_06");
        umengList = t;
    }


    #region BaseMethod

    protected override void OnConfig()
    {
        base.OnConfig();
        itemList = new UIGridItemList<RankFansListItem>(GetChild("Scroll View/itemList"));
        // Only the total tab's button stays visible, which matches onShow opening tab 2.
        tabBtnList[0].SetActive(false);
        tabBtnList[1].SetActive(false);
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
            // Maps each field name to its column: if keys is [uid, rank, ...], indexs[1] = 0 and
            // indexs[0] = 1. Every key must be a KeyNames name, and the array, sized by the key
            // count, must reach each ordinal.
            for (int i = 0; i < keyJdata.Count; i++)
            {
                string key = keyJdata[i].ToString();
                indexs[indexMap[key]] = i;
            }
            for (int i = 0; i < sourceJdata.Count; i++)
            {
                RankFansVo vo = new RankFansVo();
                // The row later reads type to blank its value label on tab 2.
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
        // From here the request is chosen by pageIndex as read after the base call, not by the
        // argument.
        index = this.pageIndex;
        if (IsTimeout(index))
        {
            UpdateTime(index);
            itemList.SetActive(false);
            UIManager.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
            if (index == 1)
            {
                NetworkUpdater.Instance.HttpReqGetFansWeekRankList(OnHttpResult);
            }
            else if (index == 2)
            {
                NetworkUpdater.Instance.HttpReqGetFansRankList(OnHttpResult);
            }
            else
            {
                NetworkUpdater.Instance.HttpReqGetFansDayRankList(OnHttpResult);
            }
        }
        else
        {
            itemList.SetDataList<RankBaseVo>(dataList[index]);
        }
    }

    #endregion
}
