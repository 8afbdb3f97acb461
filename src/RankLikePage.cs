using System;
using System.Collections.Generic;
using UnityEngine;

public class RankLikePage : RankPageBase
{
    private UIGridItemList<RankLikeListItem> itemList;
    private enum KeyNames
    {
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

    private Dictionary<string, int> indexMap;
    List<string> umengList;

    public RankLikePage(GameObject go)
        : base(go)
    {
        umengList = new List<string>()
        {
           "ranklist_07"/* 查看 每日点赞 */ ,"ranklist_08"/* 查看 每周点赞 */  ,"ranklist_09"/*  查看  总点赞 */ 
        };
    }
    protected override void OnConfig()
    {
        base.OnConfig();
        itemList = new UIGridItemList<RankLikeListItem>(GetChild("Scroll View/itemList"));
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
        ShowTabPage(2);
    }

    void OnHttpResult(LitJson.JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            if (!itemList.isActived)
            {
                itemList.SetActive(true);
            }

            var list = dataList[pageIndex];
            list.Clear();

            var keys = json["keys"];
            var values = json["values"];
            int[] indexs = new int[keys.Count];
            if (indexMap == null)
            {
                indexMap = new Dictionary<string, int>();
                foreach (KeyNames k in System.Enum.GetValues(typeof(KeyNames)))
                {
                    indexMap.Add(k.ToString(), (int)k);
                }
            }

            for (int i = 0, len = keys.Count; i < len; i++)
            {
                string k = keys[i].ToString();
                indexs[indexMap[k]] = i;
            }

            for (int i = 0, len = values.Count; i < len; i++)
            {
                RankFansVo vo = new RankFansVo();
                vo.type = pageIndex;
                vo.ParseJson(indexs, values[i]);
                list.Add(vo);
            }
            itemList.SetDataList<RankBaseVo>(list);
        }
    }

    protected override void ShowTabPage(int index)
    {
        base.ShowTabPage(index);

        Umeng.Analytics.Event(umengList[index]);
        index = pageIndex;
        if (IsTimeout(index))
        {
            UpdateTime(index);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
            itemList.SetActive(false);
            if (index == 1)
            {
                NetworkUpdater.Instance.HttpReqGetLikeWeekRankList(OnHttpResult);
            }
            else if (index == 2)
            {
                NetworkUpdater.Instance.HttpReqGetLikeWeekRankList(OnHttpResult);
            }
            else
            {
                NetworkUpdater.Instance.HttpReqGetLikeDayRankList(OnHttpResult);
            }
        }
        else
        {
            itemList.SetDataList<RankBaseVo>(dataList[index]);
        }
    }
}
