/*
 * Shows the end-of-match result screen. ShowUI expects an int[] holding the old and new star
 * totals. It picks the rank-change text and sound from the two totals, then draws the level and
 * stars via InitLevel. It also fills the current-match stats beside the history records from
 * LocalDataMgr. The share and save buttons hide all buttons, wait on a TimerHeap timer, capture a
 * screenshot to fileName, then restore the buttons. Event handlers are added in ShowUI and removed
 * in CloseUI.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewEndPanel : UIBase
{
    GameObject saveBtn;
    GameObject continuousBtn;
    GameObject showBtn;

    UILabel levelTips;
    UILabel starTips;
    UILabel levelLbl;
    UILabel rankLbl;
    UILabel point;
    UILabel historyPoint;
    UILabel killCount;
    UILabel historyKillCount;
    UILabel continuousKillCount;
    UILabel historyContinuousKillCount;
    UISprite levelIcon;
    UISprite tag;

    /// <summary>
    /// The three lists reuse the same toggle objects. Star3s is Item3–5, Star5s is Item2–6 and
    /// Star7s is Item1–7, so smaller star counts sit in the middle of the row.
    /// </summary>
    List<UIToggle> Star3s;
    List<UIToggle> Star5s;
    List<UIToggle> Star7s;

    /// <summary>
    /// The same file name is written by both the share and the save buttons, so each capture
    /// overwrites the last one.
    /// </summary>
    string fileName = "NewEndPanel.png";

    public override void Init()
    {
        base.Init();

        saveBtn = _OPLogicBase.GetGameObject("saveBtn");
        continuousBtn = _OPLogicBase.GetGameObject("continuousBtn");
        showBtn = _OPLogicBase.GetGameObject("showBtn");

        levelTips = _OPLogicBase.GetGameObject("levelTips").GetComponent<UILabel>();
        starTips = _OPLogicBase.GetGameObject("starTips").GetComponent<UILabel>();
        levelLbl = _OPLogicBase.GetGameObject("levelLbl").GetComponent<UILabel>();
        rankLbl = _OPLogicBase.GetGameObject("rankLbl").GetComponent<UILabel>();
        point = _OPLogicBase.GetGameObject("point").GetComponent<UILabel>();
        historyPoint = _OPLogicBase.GetGameObject("historyPoint").GetComponent<UILabel>();

        killCount = _OPLogicBase.GetGameObject("killCount").GetComponent<UILabel>();
        historyKillCount = _OPLogicBase.GetGameObject("historyKillCount").GetComponent<UILabel>();

        continuousKillCount = _OPLogicBase.GetGameObject("continuousKillCount").GetComponent<UILabel>();
        historyContinuousKillCount = _OPLogicBase.GetGameObject("historyContinuousKillCount").GetComponent<UILabel>();

        levelIcon = _OPLogicBase.GetGameObject("levelIcon").GetComponent<UISprite>();
        tag = _OPLogicBase.GetGameObject("tag").GetComponent<UISprite>();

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
    }

    /// <summary>
    /// Called at the end of ShowUI. RemoveEvent undoes it in CloseUI.
    /// </summary>
    void AddEvent()
    {
        UIEventListener.Get(showBtn).onClick = OnShowBtnClick;
        UIEventListener.Get(continuousBtn).onClick = OnContinuousBtnClick;
        UIEventListener.Get(saveBtn).onClick = OnSaveBtnClick;
    }
    void RemoveEvent()
    {
        UIEventListener.Get(showBtn).onClick = null;
        UIEventListener.Get(continuousBtn).onClick = null;
        UIEventListener.Get(saveBtn).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);

        // arg must be an int[] with at least two entries: index 0 is the old star total and index
        // 1 the new one. Any other argument fails right here.
        int olvelStart = (arg as int[])[0];
        int newStart = (arg as int[])[1];

        // Comparing the totals picks the text, e.g. 14 then 15 means promotion, 15 then 14
        // demotion, and equal totals keep the plain title.
        if (newStart > olvelStart)
            levelTips.text = "段位升级";
        else if (newStart < olvelStart)
            levelTips.text = "段位降级";
        else
            levelTips.text = "段位";

        if (newStart > olvelStart)
        {
            SoundManager.instance.PlayEffectSound(SoundType.LevelUp);
        }
        else if (newStart < olvelStart)
        {
            SoundManager.instance.PlayEffectSound(SoundType.LevelDown);
        }
        else
        {
            SoundManager.instance.PlayEffectSound(SoundType.LevelKeep);
        }

        InitLevel(newStart);

        rankLbl.text = "第" + Singleton<PlayerMgr>.Instance.CurHero.DataModel.CurrentRank + "名";

        // The record tag shows when this match's BattlePoint reaches or ties HistoryMaxPoint. The
        // history values are only read here, never updated.
        tag.gameObject.SetActive(Singleton<PlayerMgr>.Instance.CurHero.DataModel.BattlePoint >= LocalDataMgr.HistoryMaxPoint);
        point.text = Singleton<PlayerMgr>.Instance.CurHero.DataModel.BattlePoint.ToString();
        historyPoint.text = LocalDataMgr.HistoryMaxPoint.ToString();
        killCount.text = Singleton<PlayerMgr>.Instance.CurHero.DataModel.KillCount.ToString();
        historyKillCount.text = LocalDataMgr.HistoryMaxKill.ToString();
        continuousKillCount.text = Singleton<PlayerMgr>.Instance.CurHero.DataModel.MaxContinuousKillCount.ToString();
        historyContinuousKillCount.text = LocalDataMgr.HistoryContinuousKill.ToString();

        AddEvent();
    }

    /// <summary>
    /// MathUtil.GetLevel splits a star total into a level id, the star count within that level and
    /// the level's config.
    /// </summary>
    void InitLevel(int newStar)
    {
        LevelConfig level;
        uint levelId, star;
        MathUtil.GetLevel((uint)newStar, out levelId, out star, out level);

        // All seven toggles are hidden first, because the three lists overlap and a previous call
        // may have left other items visible.
        for (int i = 0; i < 7; i++)
        {
            Star7s[i].gameObject.SetActive(false);
        }

        // From level id 12 upward, the stars appear as a number label instead of toggles.
        if (levelId >= 12)
        {
            starTips.gameObject.SetActive(true);
            starTips.text = star + "星";
        }
        else
        {
            starTips.gameObject.SetActive(false);

            List<UIToggle> stars = null;
            // Uses the smallest row that fits level.Stars. A level with more than 7 stars leaves
            // stars null, so no toggle is shown.
            if (level.Stars <= 3)
                stars = Star3s;
            else if (level.Stars <= 5)
                stars = Star5s;
            else if (level.Stars <= 7)
                stars = Star7s;

            if (stars != null)
            {
                for (int i = 0; i < stars.Count; i++)
                {
                    stars[i].gameObject.SetActive(true);
                    // The first `star` toggles are lit. For example, 2 stars in a 5-star level
                    // lights Item2 and Item3 and clears Item4–6.
                    if (star > i)
                        stars[i].value = true;
                    else
                        stars[i].value = false;
                }
            }
        }

        levelLbl.text = level.Name;
        levelIcon.spriteName = level.Icon;
    }

    public override void CloseUI()
    {
        base.CloseUI();

        RemoveEvent();
    }

    /// <summary>
    /// Id of the pending share timer. The callback deletes its own timer and resets this to 0.
    /// </summary>
    private uint showDelayTimeID = 0;
    void OnShowBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("segment_03");

        // The buttons are hidden before capturing and shown again afterwards, so they do not
        // appear in the screenshot. The timer delay gives the hidden state time to render.
        SetButtons(false);
        showDelayTimeID = TimerHeap.AddTimer(100, 0, () =>
        {
            TimerHeap.DelTimer(showDelayTimeID);
            showDelayTimeID = 0;
            if (PhotoUtil.CaptureAndSaveScreenshot(fileName))
            {
                // Sharing is only attempted when the capture and save reported success.
                ImplUtil.ShareContent(fileName);
            }
            SetButtons(true);
        });

    }

    void OnContinuousBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("segment_02");

        // This panel is closed before the plain end panel opens, so only one result screen is
        // shown.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.NewEndPanel);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.EndPanel);
    }

    /// <summary>
    /// Id of the pending save timer, handled the same way as showDelayTimeID.
    /// </summary>
    uint saveDelayTimeID = 0;
    void OnSaveBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("segment_01");

        SetButtons(false);
        saveDelayTimeID = TimerHeap.AddTimer(100, 0, () =>
        {
            TimerHeap.DelTimer(saveDelayTimeID);
            saveDelayTimeID = 0;
            // The result of the capture picks between the success and failure messages.
            if (PhotoUtil.CaptureAndSaveScreenshot(fileName))
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("保存成功!");
            }
            else
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("保存失败!");
            }
            SetButtons(true);
        });

    }

    /// <summary>
    /// Shows or hides all three buttons together.
    /// </summary>
    void SetButtons(bool visible)
    {
        saveBtn.SetActive(visible);
        continuousBtn.SetActive(visible);
        showBtn.SetActive(visible);
    }
}
