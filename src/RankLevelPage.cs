/*
 * Shows the level ranking list. A tab change sends an analytics event and, if this page's cached
 * data has timed out, hides the list, shows the loading panel and sends the same level-list
 * request whatever the tab; otherwise it redisplays the cached list. OnHttpResult closes the
 * loading panel and, on result 1, rebuilds the list for the current pageIndex from the response's
 * keys and values.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 段位排行榜分页
/// </summary>
public class RankLevelPage : RankPageBase
{
    private UIGridItemList<RankLevelListItem> itemList;
    private Dictionary<String, int> indexMap;
    /// <summary>
    /// 段位排行榜切换mengList
    /// </summary>
    private List<string> umengList;
    /// <summary>
    /// 返回字段json标识标识列表
    /// </summary>
    private enum KeyNames
    {
        /// <summary>
        /// Member order matters: each member's position is its slot in the index array, so star is
        /// slot 7.
        /// </summary>
        rank,
        uid,
        username,
        sex,
        head,
        head_image,
        head_image_version,
        star
    }

    public RankLevelPage(GameObject go) : base(go) {
        List<string> t = new List<string>();
        /// <summary>
        /// ranklist_01 段位总榜日榜面板 切换tab
        /// </summary>
        t.Add("ranklist_01");
        /// <summary>
        /// ranklist_02 段位周榜面板 切换TAB
        /// </summary>
        t.Add("ranklist_02");

        /// <summary>
        /// ranklist_03 段位总榜面板 切换TAB
        /// </summary>
        t.Add("ranklist_03");
        umengList = t;
    }


    #region BaseMethod

    protected override void OnConfig()
    {
        base.OnConfig();
        itemList = new UIGridItemList<RankLevelListItem>(GetChild("Scroll View/itemList"));
        // Only the total tab's button stays visible, and all three title entries get the same
        // text.
        tabBtnList[0].SetActive(false);
        tabBtnList[1].SetActive(false);
        titleList[0] = "段位";
        titleList[1] = "段位";
        titleList[2] = "段位";
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        itemList.Dispose();
        itemList = null;
    }

    protected override void onShow()
    {
        this.ShowTabPage(2);//默认显示总榜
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
            // Example: keys [uid, rank, ...] makes indexs[1] = 0 and indexs[0] = 1; a key that is
            // not a KeyNames name throws here.
            for (int i = 0; i < keyJdata.Count; i++)
            {
                string key = keyJdata[i].ToString();
                indexs[indexMap[key]] = i;//根据key的值获取KeyNames中的下标index  里面存放value
            }
            for (int i = 0; i < sourceJdata.Count; i++)
            {
                RankLevelVo vo = new RankLevelVo();
                vo.type = this.pageIndex;//0日榜 1周榜 2总榜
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
        // Unlike the other pages, one request serves every tab, and the result is stored under
        // whichever pageIndex is current when it arrives.
        if (IsTimeout(this.pageIndex))
        {
            UpdateTime(this.pageIndex);
            itemList.SetActive(false);
            UIManager.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
            NetworkUpdater.Instance.HttpReqGetLevelRankList(OnHttpResult);
        }
        else
        {
            itemList.SetDataList<RankBaseVo>(dataList[this.pageIndex]);
        }
    }

    #endregion
}
