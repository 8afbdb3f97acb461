/*
 * Shows the end-of-battle results from the BattleReport passed to ShowUI. InitData labels the
 * result by comparing star counts, draws the current rank as digit sprites, stops the hero's
 * movement, and builds one rank row per entry in OtherPlayers. The save and share buttons hide the
 * other buttons and wait briefly before capturing a screenshot. Back returns to the login stage
 * and again starts a new battle. CloseUI unhooks the buttons and destroys the rank rows.
 */
using System.Collections.Generic;
using UnityEngine;



public class EndPanel : UIBase
{
    private GameObject saveBtn;
    private GameObject backBtn;
    private GameObject againBtn;
    private GameObject showBtn;
    private UIGrid randGrid;
    private GameObject rankItemPrefab;
    private List<PlayerRankItem> items;
    private uint saveDelayTimeID;
    private uint showDelayTimeID;
    private UISprite killCount10;
    private UISprite killCount1;
    private UISprite killCount1_;
    private UILabel resultLbl;
    /// <summary>
    /// The report from the last ShowUI. It is null if arg was not a BattleReport, and InitData
    /// would then throw on its first line.
    /// </summary>
    private BattleReport br;
    private string fileName_small = "EndPanel_small.png";
    private string fileName_big = "EndPanel_big.png";

    #region 基类方法
    public override void Init()
    {
        base.Init();

        saveBtn = _OPLogicBase.GetGameObject("saveBtn");
        backBtn = _OPLogicBase.GetGameObject("backBtn");
        againBtn = _OPLogicBase.GetGameObject("againBtn");
        showBtn = _OPLogicBase.GetGameObject("showBtn");
        randGrid = _OPLogicBase.GetGameObject("randGrid").GetComponent<UIGrid>();
        rankItemPrefab = _OPLogicBase.GetGameObject("rankItem");
        killCount10 = _OPLogicBase.GetGameObject("killCount10").GetComponent<UISprite>();
        killCount1 = _OPLogicBase.GetGameObject("killCount1").GetComponent<UISprite>();
        killCount1_ = _OPLogicBase.GetGameObject("killCount1_").GetComponent<UISprite>();
        resultLbl = _OPLogicBase.GetGameObject("resultLbl").GetComponent<UILabel>();
    }

    void InitData()
    {
        // Gaining stars counts as a win, keeping them as a draw, and losing them as a loss.
        if (br.NewStar > br.OldStar)
        {
            resultLbl.text = "胜利";
        }
        else if (br.NewStar == br.OldStar)
        {
            resultLbl.text = "平局";
        }
        else
        {
            resultLbl.text = "失败";
        }




        // The rank is split into tens and units digits. For rank 27, the tens sprite is 2 and the
        // units sprite is 7, and both two-digit sprites are shown. For rank 5, only the
        // single-digit sprite killCount1_ is shown, with 5. For rank 135, the tens digit 13 is
        // capped at 9 and the display reads 95.
        int rank = Singleton<PlayerMgr>.Instance.CurHero.DataModel.CurrentRank;
        int n10 = rank / 10;
        string name10 = CommonValue.numSpNameF[n10 > 9 ? 9 : n10];
        int n1 = rank % 10;
        string name1 = CommonValue.numSpNameF[n1];
        if (n10 == 0)
        {
            killCount10.gameObject.SetActive(false);
            killCount1.gameObject.SetActive(false);
            killCount1_.gameObject.SetActive(true);
        }
        else
        {
            killCount10.gameObject.SetActive(true);
            killCount1.gameObject.SetActive(true);
            killCount1_.gameObject.SetActive(false);
        }
        // All three sprites are set whichever ones are visible, so switching between one and two
        // digits needs no extra update.
        killCount10.spriteName = name10;
        killCount1.spriteName = name1;
        killCount1_.spriteName = name1;
        if (Singleton<PlayerMgr>.Instance.CurHero != null)
        {
            Singleton<PlayerMgr>.Instance.CurHero.BHTreeData.StopMove();
        }
        // A fresh list is built on each showing. The rows from the previous showing are removed by
        // DisposeRankItem in CloseUI.
        items = new List<PlayerRankItem>();
        for (int i = 0; i < Singleton<PlayerMgr>.Instance.OtherPlayers.Count; i++)
        {
            PlayerRankItem item = new PlayerRankItem();
            // Each row is a copy of the rankItem template added under the grid. It is activated,
            // since the template itself may be inactive.
            GameObject go = NGUITools.AddChild(randGrid.gameObject, rankItemPrefab);
            go.SetActive(true);
            item.SetObj(go);
            if (Singleton<PlayerMgr>.Instance.OtherPlayers[i] is Hero)
            {
                // Rows for Hero players take score and gold beans from the battle report.
                item.SetData(i + 1, br.Score, br.GoldBean, Singleton<PlayerMgr>.Instance.OtherPlayers[i]);
            }
            else
            {
                // Other players get a computed score made of four clamped terms. Kills are scored
                // as kills×1.5 up to 10, points as BattlePoint/200 up to 10, the kill/death term
                // as kills−1.5×deaths within 0–5, and pickups as pickups/40 up to 5. The total is
                // at most 30 and truncated to an int. For example, 4 kills, 1 death, 1000 points
                // and 60 pickups give 6 + 5 + 2.5 + 1.5 = 15.
                float killCountScore = UnityEngine.Mathf.Clamp(Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.KillCount * 1.5f, 0, 10);
                float BattlePointScore = UnityEngine.Mathf.Clamp(Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.BattlePoint / 200.0f, 0, 10);
                float KDScore = UnityEngine.Mathf.Clamp(Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.KillCount - 1.5f * Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.BeKillCount, 0, 5);
                float PickPropScore = UnityEngine.Mathf.Clamp(Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.PickPropCount / 40.0f, 0, 5);
                // The rank shown is the list position plus one, so the row order follows the order
                // of OtherPlayers.
                item.SetData(i + 1, (int)(killCountScore + BattlePointScore + KDScore + PickPropScore), Singleton<PlayerMgr>.Instance.OtherPlayers[i].PlayerRandom.Next(3, 6), Singleton<PlayerMgr>.Instance.OtherPlayers[i]);
            }
            items.Add(item);
        }
        // Lays out the newly added rows in the grid.
        randGrid.Reposition();
    }

    void AddEvent()
    {
        UIEventListener.Get(saveBtn).onClick = OnSaveBtnClick;
        UIEventListener.Get(backBtn).onClick = OnBackBtnClick;
        UIEventListener.Get(againBtn).onClick = OnAgainBtnClick;
        UIEventListener.Get(showBtn).onClick = OnShowBtnClick;
    }

    void RemoveEvent()
    {
        UIEventListener.Get(saveBtn).onClick = null;
        UIEventListener.Get(backBtn).onClick = null;
        UIEventListener.Get(againBtn).onClick = null;
        UIEventListener.Get(showBtn).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);
        br = arg as BattleReport;
        InitData();
        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
        DisposeRankItem();
    }
    #endregion

    #region 自定义

    void DisposeRankItem()
    {
        if (items != null)
        {
            // Each row is destroyed and its slot nulled before the list is dropped, leaving
            // CloseUI with no references to old rows.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].Destroy();
                items[i] = null;
            }
            items.Clear();
            items = null;
        }
    }

    void OnSaveBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("record_01");
        SetButtons(false);
        // The capture is delayed by 100 ms, after the other buttons are hidden, so that they are
        // gone from the frame by the time it is taken.
        saveDelayTimeID = TimerHeap.AddTimer(100, 0, DoOnSaveBtnClick);
    }

    void DoOnSaveBtnClick()
    {
        // Removes the one-shot timer that triggered this call and clears its id.
        TimerHeap.DelTimer(saveDelayTimeID);
        saveDelayTimeID = 0;
        if (PhotoUtil.CaptureAndSaveScreenshot(fileName_big))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("保存成功!", PopType.Common);
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("保存失败!", PopType.Common);
        }
        // The buttons come back whether or not the save worked.
        SetButtons(true);
    }

    void OnBackBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("record_02");
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.EndPanel);
        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
    }

    void OnAgainBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("record_03");
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.EndPanel);
        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Battle);
    }

    void OnShowBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("record_04");
        SetButtons(false);
        // Uses the same hide-and-delay sequence as saving, but the captured image is shared
        // instead of only saved.
        showDelayTimeID = TimerHeap.AddTimer(100, 0, DoOnShowBtnClick);
    }

    void DoOnShowBtnClick()
    {
        TimerHeap.DelTimer(showDelayTimeID);
        showDelayTimeID = 0;
        // Sharing only happens if the screenshot was written. The buttons return either way.
        if (PhotoUtil.CaptureAndSaveScreenshot(fileName_big))
        {
            ImplUtil.ShareContent(fileName_big);
        }
        SetButtons(true);
    }

    /// <summary>
    /// The save button is not part of this set and stays visible during a capture.
    /// </summary>
    void SetButtons(bool visible)
    {
        backBtn.SetActive(visible);
        againBtn.SetActive(visible);
        showBtn.SetActive(visible);
    }
    #endregion
}
