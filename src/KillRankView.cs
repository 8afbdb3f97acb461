/*
 * Shows a kill leaderboard with three tabs. Each tab click requests its board from the server
 * through NetworkUpdater, and the answer arrives as a "GetRank" event whose payload is one of
 * three response types. Every response goes to OnRankDataBack, which discards the rows on screen,
 * spawns one KillRankItem per entry from a prefab under the grid, and lays out the scroll view
 * again. Show starts with the daily request, and Hide disposes the rows. Listeners are attached in
 * AddEvent and removed in RemoveEvent, which the UIBaseView Show and Hide call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KillRankView : UIBaseView
{
    GameObject rankItemPrefab;
    UIGrid rankItemGrid;
    UIScrollView scrollView;   
    List<KillRankItem> items;
    GameObject rankItemTG1;
    GameObject rankItemTG2;
    GameObject rankItemTG3;
    UIGridAdjust uiGridAdjust;

    RankSubTabType curSubTabType = RankSubTabType.Day;

    protected override void InitView()
    {
        base.InitView();
      
        rankItemPrefab = _opLogicBase.GetGameObject("killSrollItemProp");
        rankItemGrid = _opLogicBase.GetComponent<UIGrid>("killGrid");
        scrollView = _opLogicBase.GetComponent<UIScrollView>("killScrollView");
        items = new List<KillRankItem>();
        rankItemTG1 = _opLogicBase.GetGameObject("rankItem1");
        rankItemTG2 = _opLogicBase.GetGameObject("rankItem2");
        rankItemTG3 = _opLogicBase.GetGameObject("rankItem3");
        // UIGridAdjust is optional; if it is null, the extra adjustment after each refill is
        // skipped.
        uiGridAdjust = rankItemGrid.GetComponent<UIGridAdjust>();
        
    }

    public override void Show(object arg = null)
    {


        base.Show(arg);

        NetworkUpdater.Instance.TcpReqKillDailyTop();
    }

    public override void Hide(object arg = null)
    {
        base.Hide(arg);
        ClearAllRankItem();
    }
    protected override void AddEvent()
    {
        UIEventListener.Get(rankItemTG1.gameObject).onClick = OnRankItemTG1Click;
        UIEventListener.Get(rankItemTG2.gameObject).onClick = OnRankItemTG2Click;
        UIEventListener.Get(rankItemTG3.gameObject).onClick = OnRankItemTG3Click;
        EventManager.Instance.AddEventListener("GetRank", OnGetRankEventHandler);
        
    }

    protected override void RemoveEvent()
    {
        UIEventListener.Get(rankItemTG1.gameObject).onClick = null;
        UIEventListener.Get(rankItemTG2.gameObject).onClick = null;
        UIEventListener.Get(rankItemTG3.gameObject).onClick = null;
        EventManager.Instance.RemoveEventListener("GetRank", OnGetRankEventHandler);
    }

    private void OnRankItemTG1Click(GameObject go)
    {
        curSubTabType = RankSubTabType.Day;
        NetworkUpdater.Instance.TcpReqKillDailyTop();
    }
    private void OnRankItemTG2Click(GameObject go)
    {
        curSubTabType = RankSubTabType.Week;

        NetworkUpdater.Instance.TcpReqKillWeekTop();
    }
    private void OnRankItemTG3Click(GameObject go)
    {
        curSubTabType = RankSubTabType.Total;

        NetworkUpdater.Instance.TcpReqKillSumTop();
    }

    /// <summary>
    /// Each response type is checked on its own. All three carry a killRanks list and are rendered
    /// the same way, so which tab made the request does not matter here.
    /// </summary>
    void OnGetRankEventHandler(object sender, EventArgs e)
    {
        if (e is S2CEventArgs)
        {
            if ((e as S2CEventArgs).Result is S2C25004)
            {
                S2C25004 result = ((e as S2CEventArgs).Result as S2C25004);
                OnRankDataBack(result.killRanks);
            }
			if ((e as S2CEventArgs).Result is S2C25006)
            {
                S2C25006 result = ((e as S2CEventArgs).Result as S2C25006);
                OnRankDataBack(result.killRanks);
            }
			if ((e as S2CEventArgs).Result is S2C25008)
            {
                S2C25008 result = ((e as S2CEventArgs).Result as S2C25008);
                OnRankDataBack(result.killRanks);
            }
       
        }

    }
    void OnRankDataBack(List<_KillRank> killRanks)
  {

      // Clearing first stops rows from an earlier response from piling up under the grid when a
      // tab is clicked again.
      ClearAllRankItem();
      for (int i = 0; i < killRanks.Count; i++)
      {
          KillRankItem rankItem = new KillRankItem();
          GameObject newRankItemGo = NGUITools.AddChild(rankItemGrid.gameObject, rankItemPrefab);
          rankItem.SetDisplayObject(newRankItemGo);
          rankItem.FillData(killRanks[i].rank, (int)killRanks[i].head, killRanks[i].sex, killRanks[i].username, killRanks[i].value,killRanks[i].sum);
          items.Add(rankItem);

      }
      // The scroll is reset before the grid repositions, so the new list is not shown at the old
      // scroll offset.
      scrollView.ResetPosition();
      rankItemGrid.Reposition();
      if (uiGridAdjust != null)
      {
          uiGridAdjust.ManualAdjust();

      }

  }
    void ClearAllRankItem()
    {
       
        // Walks backward so that RemoveAt does not shift the indices still to be visited; each
        // item's Dispose is called before it is dropped.
        for (int i = items.Count - 1; i >= 0; i--)
        {
            items[i].Dispose();
            items.RemoveAt(i);
        }
        items.Clear();
    }
}
