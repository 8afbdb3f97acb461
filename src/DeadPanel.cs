/*
 * Shows the death screen after the player's hero is killed. ShowUI fills in the survival time from
 * its argument, the kill and death counts and the killer's name from the current hero's data, and
 * starts a ten-step revive countdown. It also hooks up the buttons and the battle-time event.
 * CloseUI unhooks them and removes the timer. Continuing, by click or when the countdown ends,
 * revives the current hero and closes the panel. Home returns to the login stage, switch opens the
 * battle-ready panel, and the panel closes itself once remaining battle time reaches zero.
 */
using LitJson;
using System;
using UnityEngine;



public class DeadPanel : UIBase
{
    #region 组件成员
    /// <summary>
    /// 回到主页
    /// </summary>
    private GameObject homeBtn;

    /// <summary>
    /// 继续
    /// </summary>
    private GameObject continueBtn;

    /// <summary>
    /// 换人
    /// </summary>
    private GameObject switchBtn;

    /// <summary>
    /// 时间剩余
    /// </summary>
    private UILabel timeLeftLbl;

    /// <summary>
    /// 时间存活
    /// </summary>
    private UILabel timeLiveLbl;

    /// <summary>
    /// 击杀
    /// </summary>
    private UILabel killLbl;

    /// <summary>
    /// 死亡
    /// </summary>
    private UILabel deadLbl;

    /// <summary>
    /// 最后杀我的人
    /// </summary>
    private UILabel titleLbl;

    /// <summary>
    /// 继续的计数
    /// </summary>
    private UILabel continueLbl;
    #endregion

    #region 其他

    /// <summary>
    /// Id of the revive countdown timer, where 0 means no timer is held. ReLifeCountDownCallBack
    /// sets it back to 0 after deleting the timer, so CloseUI does not delete it a second time.
    /// </summary>
    uint reLifeCountDownTimeID = 0;
    /// <summary>
    /// Seconds left before the panel continues on its own. ShowUI resets it to 10 on each showing,
    /// so a reopened panel always starts from ten.
    /// </summary>
    int reLifeCountDown = 10;
    #endregion

    #region 基类方法
    /// <summary>
    /// Looks up the child objects by name and caches their buttons and labels. This must run before
    /// ShowUI, because every handler below uses these references.
    /// </summary>
    public override void Init()
    {
        base.Init();
        homeBtn = _OPLogicBase.GetGameObject("homeBtn");
        continueBtn = _OPLogicBase.GetGameObject("continueBtn");
        switchBtn = _OPLogicBase.GetGameObject("switchBtn");
        timeLeftLbl = _OPLogicBase.GetGameObject("timeLeft").GetComponent<UILabel>();
        timeLiveLbl = _OPLogicBase.GetGameObject("timeLive").GetComponent<UILabel>();
        killLbl = _OPLogicBase.GetGameObject("kill").GetComponent<UILabel>();
        deadLbl = _OPLogicBase.GetGameObject("dead").GetComponent<UILabel>();
        titleLbl = _OPLogicBase.GetGameObject("title").GetComponent<UILabel>();
        continueLbl = _OPLogicBase.GetGameObject("continueLbl").GetComponent<UILabel>();
    }

    void AddEvent()
    {
        UIEventListener.Get(homeBtn).onClick = OnHomeBtnClick;
        UIEventListener.Get(continueBtn).onClick = OnContinueBtnClick;
        UIEventListener.Get(switchBtn).onClick = OnSwitchBtnClick;
        // The same method is passed to RemoveEvent for removal, so the pair must stay matched or
        // the handler keeps firing after the panel closes.
        Singleton<EventManager>.Instance.AddEventListener("BattleTimeLeftChange", BattleTimeLeftChangeEventHandler);
    }

    void RemoveEvent()
    {
        UIEventListener.Get(homeBtn).onClick = null;
        UIEventListener.Get(continueBtn).onClick = null;
        UIEventListener.Get(switchBtn).onClick = null;
        Singleton<EventManager>.Instance.RemoveEventListener("BattleTimeLeftChange", BattleTimeLeftChangeEventHandler);
    }

    void NotReady(GameObject go)
    {
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
    }

    void OnHomeBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.DeadPanel);
        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
    }

    void BattleTimeLeftChangeEventHandler(object sender, System.EventArgs e)
    {
        if (e is IntResultEventArgs && timeLeftLbl != null)
        {
            int result = (e as IntResultEventArgs).Result;
            TimeSpan ts = new TimeSpan(0, 0, result);
            string result2 = ts.ToString();
            // TimeSpan.ToString gives hh:mm:ss, and skipping three characters drops the hour
            // field. For example, 125 seconds becomes "00:02:05" and shows as "02:05".
            timeLeftLbl.text = result2.Substring(3, result2.Length - 3);
            // When the battle clock reaches zero, the panel closes itself instead of waiting for a
            // choice.
            if (result <= 0)
            {
                Singleton<UIManager>.Instance.CloseUI(GamePanelResName.DeadPanel);
            }
        }
    }


    /// <summary>
    /// 显示UI
    /// </summary>
    /// <param name="uiName"></param>
    /// <param name="arg"></param>
    public override void ShowUI(string uiName, System.Object arg = null)
    {
        base.ShowUI(uiName, null);
        if (arg != null && timeLiveLbl != null)
        {
            // arg must be a boxed int of seconds, because any other type throws on this cast. It
            // is formatted the same way as the time-left label.
            TimeSpan ts = new TimeSpan(0, 0, (int)arg);
            string result = ts.ToString();
            timeLiveLbl.text = "存活时间：" + result.Substring(3, result.Length - 3);
        }
        if (killLbl != null)
        {
            killLbl.text = "击杀数：" + Singleton<PlayerMgr>.Instance.CurHero.DataModel.KillCount;
        }
        if (deadLbl != null)
        {
            deadLbl.text = "死亡数：" + Singleton<PlayerMgr>.Instance.CurHero.DataModel.BeKillCount;
        }
        if (titleLbl != null)
        {
            titleLbl.text = string.Format("[439B9E]你被 [u][F0384A]{0}[-][/u] 击败了[-]", Singleton<PlayerMgr>.Instance.CurHero.DataModel.KillerName);
        }
        // The id is kept so that CloseUI can remove this repeating timer. The countdown is reset
        // just after, before the first tick can run.
        reLifeCountDownTimeID = TimerHeap.AddTimer(1000, 1000, ReLifeCountDownCallBack);
        reLifeCountDown = 10;
        // Shows the full ten before the first tick lowers it.
        continueLbl.text = string.Format("继续比赛({0})", reLifeCountDown);
        // Click handlers are assigned, not added, so showing the panel again does not stack them.
        AddEvent();
    }

    /// <summary>
    /// 关闭UI
    /// </summary>
    public override void CloseUI()
    {
        base.CloseUI();

        RemoveEvent();

        // Only a live timer is deleted. An id already zeroed by the countdown is skipped.
        if (reLifeCountDownTimeID > 0)
        {
            TimerHeap.DelTimer(reLifeCountDownTimeID);
        }
    }

    void OnContinueBtnClick(GameObject go)
    {
        // Revives the current hero with the locally stored role id, then closes this panel.
        Singleton<PlayerMgr>.Instance.CurHero.OnRelife(LocalDataMgr.RoleID);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.DeadPanel);
    }



    /// <summary>
    /// 角色切换
    /// </summary>
    /// <param name="go"></param>
    void OnSwitchBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.DeadPanel);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.BattleReadyPanel, BattleReadyOpenType.HeroDead);
    }
    #endregion

    #region 自定义

    void ReLifeCountDownCallBack()
    {
        reLifeCountDown = reLifeCountDown - 1;
        continueLbl.text = string.Format("继续比赛({0})", reLifeCountDown);
        if (reLifeCountDown <= 0)
        {
            // The countdown reaching zero takes the same path as pressing continue. The handler
            // ignores its argument, so passing null is fine.
            OnContinueBtnClick(null);
            TimerHeap.DelTimer(reLifeCountDownTimeID);
            reLifeCountDownTimeID = 0;
        }
    }
    #endregion


}
