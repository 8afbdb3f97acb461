/*
 * Shows the end-of-battle result for a BattleReport. It compares the new star total with the old
 * one to pick a banner and sound, then turns the new total into a level config to fill the stars,
 * name, icon and rank. Clicks on the block are ignored until the timer set in ShowUI fires. After
 * that, a click closes this panel and opens the end panel with the same report. The share button
 * hides itself, waits on a short timer, then captures and shares a screenshot.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTipsPanel : UIBase
{
    private GameObject block;
    private GameObject lost;
    private GameObject win;
    private GameObject dogfall;
    private UISprite level;
    private UILabel levelTips;
    /// <summary>
    /// Three overlapping views of the same seven toggles: Star3s uses Item3–Item5, Star5s uses
    /// Item2–Item6 and Star7s uses Item1–Item7, so one toggle object can sit in several lists.
    /// </summary>
    private List<UIToggle> Star3s;
    private List<UIToggle> Star5s;
    private List<UIToggle> Star7s;
    private UILabel StarLbl;
    private UILabel rankLbl;
    private GameObject ShareBtn;
    private GameObject ContinueLbl;

    private string fileName = "LevelTipsPanel.png";
    /// <summary>
    /// Gates OnNextPanelClick and drives ContinueLbl visibility; ShowUI sets it false until
    /// ShowOverCallBack runs.
    /// </summary>
    private bool IsShowOver = true;

    private BattleReport br;


    /// <summary>
    /// Timer ids kept so each callback can delete its own timer; reset to 0 once the callback has
    /// run.
    /// </summary>
    private uint showDelayTimeID;
    private uint showOverTimeID;

    public override void Init()
    {
        base.Init();
        block = _OPLogicBase.GetGameObject("Block");
        lost = _OPLogicBase.GetGameObject("lost");
        win = _OPLogicBase.GetGameObject("win");
        dogfall = _OPLogicBase.GetGameObject("dogfall");
        level = _OPLogicBase.GetGameObject("level").GetComponent<UISprite>();
        levelTips = _OPLogicBase.GetGameObject("levelTips").GetComponent<UILabel>();

        Star3s = new List<UIToggle>();
        Star3s.Add(_OPLogicBase.GetGameObject("Item3").GetComponent<UIToggle>());
        Star3s.Add(_OPLogicBase.GetGameObject("Item4").GetComponent<UIToggle>());
        Star3s.Add(_OPLogicBase.GetGameObject("Item5").GetComponent<UIToggle>());

        Star5s = new List<UIToggle>();
        Star5s.Add(_OPLogicBase.GetGameObject("Item2").GetComponent<UIToggle>());
        Star5s.Add(_OPLogicBase.GetGameObject("Item3").GetComponent<UIToggle>());
        Star5s.Add(_OPLogicBase.GetGameObject("Item4").GetComponent<UIToggle>());
        Star5s.Add(_OPLogicBase.GetGameObject("Item5").GetComponent<UIToggle>());
        Star5s.Add(_OPLogicBase.GetGameObject("Item6").GetComponent<UIToggle>());

        Star7s = new List<UIToggle>();
        Star7s.Add(_OPLogicBase.GetGameObject("Item1").GetComponent<UIToggle>());
        Star7s.Add(_OPLogicBase.GetGameObject("Item2").GetComponent<UIToggle>());
        Star7s.Add(_OPLogicBase.GetGameObject("Item3").GetComponent<UIToggle>());
        Star7s.Add(_OPLogicBase.GetGameObject("Item4").GetComponent<UIToggle>());
        Star7s.Add(_OPLogicBase.GetGameObject("Item5").GetComponent<UIToggle>());
        Star7s.Add(_OPLogicBase.GetGameObject("Item6").GetComponent<UIToggle>());
        Star7s.Add(_OPLogicBase.GetGameObject("Item7").GetComponent<UIToggle>());

        StarLbl = _OPLogicBase.GetGameObject("StarLbl").GetComponent<UILabel>();
        rankLbl = _OPLogicBase.GetGameObject("rankLbl").GetComponent<UILabel>();
        ShareBtn = _OPLogicBase.GetGameObject("ShareBtn");
        ContinueLbl = _OPLogicBase.GetGameObject("ContinueLbl");

    }

    private void AddEvent()
    {
        // Assigned rather than added, so calling AddEvent on every ShowUI replaces the handler
        // instead of stacking it.
        UIEventListener.Get(block, true).onClick = OnNextPanelClick;
        UIEventListener.Get(ShareBtn, true).onClick = OnShareBtnClick;
    }
    private void RemoveEvent()
    {
        UIEventListener.Get(block, true).onClick = null;
        UIEventListener.Get(ShareBtn, true).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);
        // arg must be a BattleReport; br is read right below and is later handed on to the end
        // panel.
        br = arg as BattleReport;

        // A rise in stars shows only the win banner with the level-up sound, equal totals show the
        // dogfall banner and a drop shows the lost banner.
        if (br.NewStar > br.OldStar)
        {
            SoundManager.instance.PlayEffectSound(SoundType.LevelUp);
            win.SetActive(true);
            dogfall.SetActive(false);
            lost.SetActive(false);
        }
        else if (br.NewStar == br.OldStar)
        {
            SoundManager.instance.PlayEffectSound(SoundType.LevelKeep);
            win.SetActive(false);
            dogfall.SetActive(true);
            lost.SetActive(false);
        }
        else
        {
            SoundManager.instance.PlayEffectSound(SoundType.LevelDown);
            win.SetActive(false);
            dogfall.SetActive(false);
            lost.SetActive(true);
        }

        LevelConfig lvlConfig;
        uint lvl;
        uint subLvl;
        // Splits the new star total into lvl, subLvl (stars earned inside that level) and the
        // level's config.
        MathUtil.GetLevel((uint)br.NewStar, out lvl, out subLvl, out lvlConfig);

        // All seven are hidden first because the three lists share objects; only the chosen list
        // is switched back on below.
        for (int i = 0; i < 7; i++)
        {
            Star7s[i].gameObject.SetActive(false);
        }


        // From lvl 12 up no toggles are shown and StarLbl shows subLvl followed by the 星
        // character.
        if (lvl >= 12)
        {
            StarLbl.gameObject.SetActive(true);
            StarLbl.text = subLvl + "星";
        }
        else
        {
            StarLbl.gameObject.SetActive(false);
            List<UIToggle> starList = null;
            // Picks the smallest list that holds the level's star count; a count above 7 leaves
            // starList null, so no toggles appear. Example: Stars 4 selects Star5s, and subLvl 2
            // checks Item2 and Item3 and unchecks Item4–Item6.
            if (lvlConfig.Stars <= 3)
            {
                starList = Star3s;
            }
            else if (lvlConfig.Stars <= 5)
            {
                starList = Star5s;
            }
            else if (lvlConfig.Stars <= 7)
            {
                starList = Star7s;
            }
            if (starList != null)
            {
                for (int i = 0; i < starList.Count; i++)
                {
                    starList[i].gameObject.SetActive(true);
                    if (subLvl > i)
                    {
                        starList[i].value = true;
                    }
                    else
                    {
                        starList[i].value = false;
                    }
                }
            }
        }
        levelTips.text = lvlConfig.Name;
        level.spriteName = lvlConfig.Icon;

        // The rank comes from the current hero's data model, not from the battle report.
        rankLbl.text = string.Format("第{0}名", (Singleton<PlayerMgr>.Instance.CurHero.DataModel.CurrentRank));
        AddEvent();
        // Locks the continue click and hides ContinueLbl until the 2000 timer runs
        // ShowOverCallBack.
        IsShowOver = false;
        ContinueLbl.SetActive(IsShowOver);
        showOverTimeID = TimerHeap.AddTimer(2000, 0, ShowOverCallBack);

    }

    void ShowOverCallBack()
    {
        TimerHeap.DelTimer(showOverTimeID);
        showOverTimeID = 0;

        IsShowOver = true;
        ContinueLbl.SetActive(IsShowOver);
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    private void OnNextPanelClick(GameObject go)
    {
        // A click before the timer has fired does nothing.
        if (IsShowOver)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LevelTipsPanel);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.EndPanel, br);
        }
    }

    private void OnShareBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("segment_03");
        // The button is hidden and capture waits 100 on the timer, so the screenshot is taken with
        // the hidden state in effect.
        this.SetButtons(false);

        showDelayTimeID = TimerHeap.AddTimer(100, 0, this.DoOnShowBtnClick);
    }

    void DoOnShowBtnClick()
    {
        TimerHeap.DelTimer(showDelayTimeID);
        showDelayTimeID = 0;

        // Sharing runs only when capture and save report success; the button is restored either
        // way.
        if(PhotoUtil.CaptureAndSaveScreenshot(fileName))
        {
            ImplUtil.ShareContent(fileName);
        }
        
        SetButtons(true);
    }

    private void SetButtons(bool visible)
    {
        ShareBtn.SetActive(visible);
    }

}
