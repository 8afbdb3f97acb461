/*
 * Shows the player's profile and battle statistics. ShowUI registers the listeners and fills in
 * the gender icon and name. It puts "-" placeholders in the stat labels, draws the rank from
 * LocalDataMgr.Star, sets the avatar and sends a TCP request for the stats. The stats are filled
 * in when a GetCombatGains event arrives carrying an S2C27002 reply. StarNumChange and
 * TouXiangChange redraw the rank and avatar while the panel is open. CloseUI removes the listeners
 * and closes ClientControl.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CombatGainsPanel : UIBase
{
    private GameObject closeBtn = null;
    private UIButton IconBtn = null;
    private UISprite iconSp;
    private UIGrid starGrid;
    private UILabel starLbl;
    private UITable duanweiTable;
    private UISprite starSp;
    /// <summary>
    /// Seven toggles, Star1 to Star7 in order; index i is the (i+1)th star slot of the rank
    /// display.
    /// </summary>
    private List<UIToggle> stars = null;
    private UISprite genderIcon;
    private UILabel playerNameLabel;
    private UILabel godCount;
    private UILabel mvpCount;
    private UILabel pointCount;
    private UILabel killCount;
    private UILabel continuousCount;
    private UILabel totalBattleCount;
    private UILabel totalKillCount;
    private UILabel levelLbl;
    private GameObject questionBtn;

    public override void Init()
    {
        base.Init();
        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        questionBtn = _OPLogicBase.GetGameObject("questionBtn");
        IconBtn = _OPLogicBase.GetGameObject("IconBtn").GetComponent<UIButton>();
        iconSp = _OPLogicBase.GetGameObject("icon").GetComponent<UISprite>();
        starGrid = _OPLogicBase.GetGameObject("starGrid").GetComponent<UIGrid>();
        starLbl = _OPLogicBase.GetGameObject("starLbl").GetComponent<UILabel>();
        duanweiTable = _OPLogicBase.GetGameObject("duanwei").GetComponent<UITable>();
        starSp = _OPLogicBase.GetGameObject("star").GetComponent<UISprite>();
        stars = new List<UIToggle>();
        stars.Add(_OPLogicBase.GetGameObject("Star1").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star2").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star3").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star4").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star5").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star6").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star7").GetComponent<UIToggle>());
        genderIcon = _OPLogicBase.GetGameObject("genderIcon").GetComponent<UISprite>();
        playerNameLabel = _OPLogicBase.GetGameObject("playerNameLabel").GetComponent<UILabel>();
        godCount = _OPLogicBase.GetGameObject("godCount").GetComponent<UILabel>();
        mvpCount = _OPLogicBase.GetGameObject("mvpCount").GetComponent<UILabel>();
        pointCount = _OPLogicBase.GetGameObject("pointCount").GetComponent<UILabel>();
        killCount = _OPLogicBase.GetGameObject("killCount").GetComponent<UILabel>();
        continuousCount = _OPLogicBase.GetGameObject("continuousCount").GetComponent<UILabel>();
        totalBattleCount = _OPLogicBase.GetGameObject("totalBattleCount").GetComponent<UILabel>();
        totalKillCount = _OPLogicBase.GetGameObject("totalKillCount").GetComponent<UILabel>();
        levelLbl = _OPLogicBase.GetGameObject("levelLbl").GetComponent<UILabel>();
    }

    void AddEvent()
    {
        UIEventListener.Get(this.closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(this.questionBtn).onClick = OnQuestionBtnClick;
        Singleton<EventManager>.Instance.AddEventListener("StarNumChange", StarNumChangeEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("GetCombatGains", this.OnGetCombatGainsEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("TouXiangChange", TouXiangChangeEventHandler);
        UIEventListener.Get(this.IconBtn.gameObject).onClick = OnIconBtnClick;
    }
    void RemoveEvent()
    {
        UIEventListener.Get(this.closeBtn).onClick = null;
        UIEventListener.Get(this.questionBtn).onClick = null;
        Singleton<EventManager>.Instance.RemoveEventListener("StarNumChange", StarNumChangeEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("GetCombatGains", this.OnGetCombatGainsEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("TouXiangChange", TouXiangChangeEventHandler);
        UIEventListener.Get(this.IconBtn.gameObject).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);

        AddEvent();
        this.genderIcon.spriteName = (LocalDataMgr.Sex == CommonValue.Female) ? "p-nv" : "p-nan";
        this.playerNameLabel.text = LocalDataMgr.UserName;
        // Placeholders until the GetCombatGains event delivers the server's figures.
        this.godCount.text = "-";
        this.mvpCount.text = "-";
        this.pointCount.text = "-";
        this.killCount.text = "-";
        this.continuousCount.text = "-";
        this.totalBattleCount.text = "-";
        this.totalKillCount.text = "-";
        // Calls the rank handler and the avatar refresh directly so both are drawn from current
        // local data before any event arrives.
        this.StarNumChangeEventHandler(this, null);
        this.RefreshTouXiang();

        // The request is sent after the listeners are registered, so the reply event finds its
        // handler in place.
        NetworkUpdater.Instance.TcpReqCombatGains();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
        // ClientControl.Instance.close() is called on every close of this panel, after the
        // listeners are removed.
        ClientControl.Instance.close();
    }

    private void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.CombatGainsPanel);
    }
    private void OnQuestionBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LevelDescriptionPanel);
    }

    private void StarNumChangeEventHandler(object sender, EventArgs e)
    {
        LevelConfig levelConfig = null; ;
        uint erjiLevel, stars;
        // GetLevel splits the total star count into a level value, the stars within that level and
        // the matching LevelConfig, whose Icon and Name are applied in both layouts.
        MathUtil.GetLevel((uint)LocalDataMgr.Star, out erjiLevel, out stars, out levelConfig);
        this.iconSp.spriteName = levelConfig.Icon;
        this.levelLbl.text = levelConfig.Name;
        // Resizes the label to fit its text so the table reposition below lays it out at its real
        // width.
        this.levelLbl.AssumeNaturalSize();
        // From level 12 up, the star count is shown as a number beside a single star sprite, with
        // the level name visible; below 12 a row of star toggles is shown and the name label is
        // hidden.
        if (erjiLevel >= 12)
        {
            this.starGrid.gameObject.SetActive(false);
            this.starLbl.gameObject.SetActive(true);
            this.starSp.gameObject.SetActive(true);
            this.levelLbl.gameObject.SetActive(true);
            this.starLbl.text = stars.ToString();
            this.starLbl.AssumeNaturalSize();
        }
        else
        {
            this.starGrid.gameObject.SetActive(true);
            this.starLbl.gameObject.SetActive(false);
            this.starSp.gameObject.SetActive(false);
            this.levelLbl.gameObject.SetActive(false);
            // Example: stars 2 and levelConfig.Stars 4 leave toggles 0 and 1 checked, 2 and 3
            // visible but unchecked, and 4 to 6 hidden; only seven slots exist, whatever the
            // config says.
            for (int i = 0; i < this.stars.Count; i++)
            {
                if (stars > i)
                {
                    this.stars[i].value = true;
                }
                else
                {
                    this.stars[i].value = false;
                }

                if (levelConfig.Stars > i)
                {
                    this.stars[i].gameObject.SetActive(true);
                    continue;
                }
                this.stars[i].gameObject.SetActive(false);
            }
            // The grid is repositioned before the table because hiding toggles changes the grid's
            // size, which the table then lays out.
            this.starGrid.Reposition();
        }
        this.duanweiTable.Reposition();
    }

    private void OnGetCombatGainsEventHandler(object sender, EventArgs e)
    {
        // Events whose payload is not an S2C27002 reply are ignored, leaving the placeholders in
        // place.
        if (e is S2CEventArgs && (e as S2CEventArgs).Result is S2C27002)
        {
            S2C27002 body = (e as S2CEventArgs).Result as S2C27002;
            this.godCount.text = body.super_god_sum.ToString();
            this.mvpCount.text = body.champion_sum.ToString();
            this.pointCount.text = body.score_sum.ToString();
            this.killCount.text = body.round_max_kill.ToString();
            this.continuousCount.text = body.round_max_multi_kill.ToString();
            // Only these two values carry a text prefix; the other labels show bare numbers.
            this.totalBattleCount.text = "对战局数：" + body.play_times.ToString();
            this.totalKillCount.text = "总击杀数：" + body.kill_sum.ToString();
        }
    }

    private void RefreshTouXiang()
    {
        // Values 1 to 6 select the matching avatar sprite; any other value leaves the button's
        // current sprite unchanged.
        switch (LocalDataMgr.Touxiang)
        {
            case 1:
                this.IconBtn.normalSprite = "y-touxiang1";
                break;
            case 2:
                this.IconBtn.normalSprite = "y-touxiang2";
                break;
            case 3:
                this.IconBtn.normalSprite = "y-touxiang3";
                break;
            case 4:
                this.IconBtn.normalSprite = "y-touxiang4";
                break;
            case 5:
                this.IconBtn.normalSprite = "y-touxiang5";
                break;
            case 6:
                this.IconBtn.normalSprite = "y-touxiang6";
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Redraws the avatar while the panel is open; the listener is removed in RemoveEvent.
    /// </summary>
    private void TouXiangChangeEventHandler(object sender, EventArgs e)
    {
        RefreshTouXiang();
    }
    private void OnIconBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PhotoPanel);
    }
}
