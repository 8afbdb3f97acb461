/*
 * Shows the current hero's end-of-battle achievements one at a time, then passes the battle report
 * on to LevelTipsPanel. ShowUI reads the hero's data model, pushes each earned achievement object
 * and its UV onto two parallel stacks and sets the kill-count digit sprites. RefreshPanel pops one
 * pair per call and starts a 2000 ms TimerHeap timer. Background clicks call RefreshPanel again
 * only after that timer fires, and once both stacks are empty the panel closes itself. The share
 * button hides itself, and 100 ms later a screenshot is captured and shared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class AchievementPanel : UIBase
{
    private GameObject BG;
    private GameObject ShareBtn;
    private GameObject ContinueLbl;

    private GameObject fx_ChengJiu;
    private GameObject ChengJiu;
    private GameObject kill;
    private GameObject linkKill;
    private GameObject mvp;
    private GameObject god;
    private UISprite killCount10;
    private UISprite killCount1;
    private UISprite linkKillCount10;
    private UISprite linkKillCount1;
    /// <summary>
    /// Pushed and popped in pairs, so the nth UV popped belongs to the nth object popped; the
    /// achievement pushed last is shown first.
    /// </summary>
    private Stack<GameObject> achievements;
    private Stack<Vector4> UVs;
    /// <summary>
    /// The achievement now shown, hidden before the next one appears. ShowUI leaves it set, so the
    /// first reveal of a later showing hides the one still active from before.
    /// </summary>
    private GameObject lastAchievement;

    private BattleReport br;

    /// <summary>
    /// TimerHeap ids, set back to 0 once their callbacks run.
    /// </summary>
    private uint showDelayTimeID;
    private uint showOverTimeID;

    private string fileName = "AchievementPanel.png";
    /// <summary>
    /// False from each reveal until the 2000 ms timer fires, which blocks background clicks; it
    /// starts true.
    /// </summary>
    private bool IsShowOver = true;

    public AchievementPanel()
    {
    }

    public override void Init()
    {
        base.Init();
        BG = _OPLogicBase.GetGameObject("BG");
        ShareBtn = _OPLogicBase.GetGameObject("ShareBtn");
        ContinueLbl = _OPLogicBase.GetGameObject("ContinueLbl");

        fx_ChengJiu = _OPLogicBase.GetGameObject("fx_ChengJiu");
        ChengJiu = _OPLogicBase.GetGameObject("ChengJiu");
        kill = _OPLogicBase.GetGameObject("kill");
        linkKill = _OPLogicBase.GetGameObject("linkKill");
        mvp = _OPLogicBase.GetGameObject("mvp");
        god = _OPLogicBase.GetGameObject("god");
        killCount10 = _OPLogicBase.GetGameObject("killCount10").GetComponent<UISprite>();
        killCount1 = _OPLogicBase.GetGameObject("killCount1").GetComponent<UISprite>();
        linkKillCount10 = _OPLogicBase.GetGameObject("linkKillCount10").GetComponent<UISprite>();
        linkKillCount1 = _OPLogicBase.GetGameObject("linkKillCount1").GetComponent<UISprite>();
    }

    private void AddEvent()
    {
        // Assigning onClick replaces any earlier handler, so repeated ShowUI calls do not stack
        // handlers.
        UIEventListener.Get(BG, true).onClick = OnNextPanelClick;
        UIEventListener.Get(ShareBtn, true).onClick = OnShareBtnClick;
    }
    
    private void RemoveEvent()
    {
        UIEventListener.Get(BG, true).onClick = null;
        UIEventListener.Get(ShareBtn, true).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);
        AddEvent();

        // as gives null when arg is not a BattleReport; br is only handed on to LevelTipsPanel.
        br = arg as BattleReport;

        achievements = new Stack<GameObject>();
        UVs = new Stack<Vector4>();

        if (Singleton<PlayerMgr>.Instance.CurHero.DataModel.KillCount >= 5)
        {
            achievements.Push(kill);
            UVs.Push(AchievementPanelFxCtrl.killUV);

            int num = Singleton<PlayerMgr>.Instance.CurHero.DataModel.KillCount;
            // The digit sprites come from the tens and ones of the count. 23 gives index10 2 and
            // index1 3. 7 gives index10 0, which hides the tens sprite below. 123 gives index10
            // 12, which is clamped to 9, with ones 3.
            int index10 = num / 10;
            string spName10 = CommonValue.numSpNameAchievement[index10 > 9 ? 9 : index10];
            int index1 = num % 10;
            string spName1 = CommonValue.numSpNameAchievement[index1];

            if (index10 == 0)
            {
                killCount10.gameObject.SetActive(false);
            }
            else
            {
                killCount10.gameObject.SetActive(true);
            }
            killCount10.spriteName = spName10;
            killCount1.spriteName = spName1;
        }

        if (Singleton<PlayerMgr>.Instance.CurHero.DataModel.MaxContinuousKillCount >= 5)
        {
            achievements.Push(linkKill);
            UVs.Push(AchievementPanelFxCtrl.linkKillUV);

            int num = Singleton<PlayerMgr>.Instance.CurHero.DataModel.MaxContinuousKillCount;
            int index10 = num / 10;
            string spName10 = CommonValue.numSpNameAchievement[index10 > 9 ? 9 : index10];
            int index1 = num % 10;
            string spName1 = CommonValue.numSpNameAchievement[index1];

            if (index10 == 0)
            {
                linkKillCount10.gameObject.SetActive(false);
            }
            else
            {
                linkKillCount10.gameObject.SetActive(true);
            }
            linkKillCount10.spriteName = spName10;
            linkKillCount1.spriteName = spName1;
        }

        if (Singleton<PlayerMgr>.Instance.CurHero.DataModel.CurrentRank == 1)
        {
            achievements.Push(mvp);
            UVs.Push(AchievementPanelFxCtrl.mvpUV);
        }

        // God also needs rank 1, so it always comes with mvp; it is pushed after mvp and so shown
        // first. The full order of reveal is god, mvp, linkKill, kill.
        if (Singleton<PlayerMgr>.Instance.CurHero.DataModel.DeadTime <= 0 && Singleton<PlayerMgr>.Instance.CurHero.DataModel.CurrentRank == 1)
        {
            achievements.Push(god);
            UVs.Push(AchievementPanelFxCtrl.godUV);
        }
       
        // With nothing earned, this call closes the panel and opens LevelTipsPanel at once.
        RefreshPanel();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    private void OnNextPanelClick(GameObject go)
    {
        if (IsShowOver)
        {
            RefreshPanel();
        }
    }

    private void RefreshPanel()
    {
        if (achievements.Count > 0)
        {
            IsShowOver = false;
            ContinueLbl.SetActive(IsShowOver);
            showOverTimeID = TimerHeap.AddTimer(2000, 0, ShowOverCallBack);

            // Turning the effect object off and then on again re-enables it, so it replays for
            // each achievement.
            fx_ChengJiu.SetActive(false);
            fx_ChengJiu.SetActive(true);
            SoundManager.instance.PlayEffectSound(SoundType.Achievement);
            if (lastAchievement != null)
            {
                lastAchievement.SetActive(false);
            }
            // UVs and achievements always hold the same count, so popping one from each keeps them
            // paired.
            AchievementPanelFxCtrl.SetUV(ChengJiu, UVs.Pop());
            lastAchievement = achievements.Pop();
            lastAchievement.SetActive(true);


        }
        else
        {
            UIManager.Instance.CloseUI(GamePanelResName.AchievementPanel);
            UIManager.Instance.ShowUI(GamePanelResName.LevelTipsPanel, br);
        }
    }

    private void ShowOverCallBack()
    {
        TimerHeap.DelTimer(showOverTimeID);
        showOverTimeID = 0;
        IsShowOver = true;
        ContinueLbl.SetActive(IsShowOver);
    }

    private void OnShareBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("achieve_03");

        SetButtons(false);

        // The capture runs at least 100 ms later from TimerHeap.Update, after the share button has
        // been hidden.
        showDelayTimeID = TimerHeap.AddTimer(100, 0, DoOnShowBtnClick);
    }

    private void DoOnShowBtnClick()
    {
        TimerHeap.DelTimer(showDelayTimeID);
        showDelayTimeID = 0;
        // Sharing happens only when the capture reports success; the button is shown again in
        // either case.
        if (PhotoUtil.CaptureAndSaveScreenshot(fileName))
        {
            ImplUtil.ShareContent(fileName);
        }

        // 分享完成后再切换显示
        SetButtons(true);
    }

    private void SetButtons(bool visible)
    {
        ShareBtn.SetActive(visible);
    }
}
