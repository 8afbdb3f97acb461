/*
 * Shows a player's score breakdown and statistics for the uid passed in as data. Activation binds
 * the button handlers and, when data is set, fires the technique-score and team-report requests,
 * then selects the first data tab in code, which requests the base statistics; deactivation
 * unbinds them. The two tab buttons switch the shared scroll list between base and advanced
 * statistics, and each reply rebuilds its rows. currUid carries the uid into every later request.
 * Sharing captures the screen on a short timer and passes the saved file to the platform share
 * call.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class PcDetailSubPage : UIBaseItem
{
    private UILabel scoreLb;
    private UILabel tipLb;
    private GameObject helpBtn;

    /// <summary>
    /// Bar grids filled by SetChatList, one reply field each: attack drives yellow, grow blue, live
    /// green and assist red.
    /// </summary>
    private UIGridItemList<UIBaseItem> yellowList;
    private UIGridItemList<UIBaseItem> blueList;
    private UIGridItemList<UIBaseItem> redList;
    private UIGridItemList<UIBaseItem> greenList;

    private UIGridItemList<PcDetailTeamListItem> teamDataList;
    private UIGridItemList<PcDetailDataListItem> dataItemList;

    /// <summary>
    /// Tab buttons in order: index 0 loads base statistics and index 1 advanced statistics;
    /// ShowBtns indexes into this list.
    /// </summary>
    private List<UIButton> btnList;

    /// <summary>
    /// Id of the pending share timer; 0 means no capture is scheduled.
    /// </summary>
    private uint timerId;
    private UIButton shareBtn;
    /// <summary>
    /// Uid taken from data in onShow and reused by the tab buttons; it keeps its earlier value when
    /// data is null.
    /// </summary>
    private string currUid;
    #region Override functions


    public PcDetailSubPage(GameObject go) : base(go)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        scoreLb = GetChild("Sprite/scoreLb").GetComponent<UILabel>();
        helpBtn = GetChild("Sprite/helpBtn");
        // Grid numbering does not follow the colour order of the fields: grid (1) is blue and grid
        // (4) is yellow.
        blueList = new UIGridItemList<UIBaseItem>(GetChild("Texture/grid (1)"));
        redList = new UIGridItemList<UIBaseItem>(GetChild("Texture/grid (2)"));
        greenList = new UIGridItemList<UIBaseItem>(GetChild("Texture/grid (3)"));
        yellowList = new UIGridItemList<UIBaseItem>(GetChild("Texture/grid (4)"));
        teamDataList = new UIGridItemList<PcDetailTeamListItem>(GetChild("teamDataList"));
        dataItemList = new UIGridItemList<PcDetailDataListItem>(GetChild("Scroll View/dataList"));
        btnList = new List<UIButton>();
        btnList.Add(GetChild("dataBtnList/button (1)").GetComponent<UIButton>());
        btnList.Add(GetChild("dataBtnList/button (2)").GetComponent<UIButton>());
        tipLb = GetChild("Texture/Label").GetComponent<UILabel>();
        shareBtn = GetChild("shareBtn").GetComponent<UIButton>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        scoreLb = null;
        helpBtn = null;
        blueList = null;
        redList = null;
        greenList = null;
        yellowList = null;
        teamDataList = null;
        dataItemList = null;
        btnList = null;
        tipLb = null;
        shareBtn = null;
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            addEvents();
            onShow();
        }
        else
        {
            removeEvents();
            onHide();
        }
    }

    #endregion


    #region Custom functions

    protected void addEvents()
    {
        UIEventListener.Get(helpBtn).onClick = OnHelpBtnClick;
        UIEventListener.Get(shareBtn.gameObject).onClick = OnShareBtnClick;
        EventDelegate.Add(btnList[0].onClick, OnDataBtnClick1);
        EventDelegate.Add(btnList[1].onClick, OnDataBtnClick2);
    }

    protected void removeEvents()
    {
        UIEventListener.Get(helpBtn).onClick = null;
        UIEventListener.Get(shareBtn.gameObject).onClick = null;
        EventDelegate.Remove(btnList[0].onClick, OnDataBtnClick1);
        EventDelegate.Remove(btnList[1].onClick, OnDataBtnClick2);
    }

    protected void onShow()
    {
        // The statistics list stays hidden until a base or advanced reply with result 1 activates
        // it again.
        dataItemList.SetActive(false);
        if (data != null)
        {
            // The operating overlay opened here is closed only by OnTeamResult, so it stays up
            // until the team report arrives.
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
            currUid = (string)data;
            NetworkUpdater.Instance.HttpReqGetGameTechnique(OnTechniqueResult, currUid);
            NetworkUpdater.Instance.HttpReqGetFreeFightReport(OnTeamResult, currUid);
            // Selecting tab 0 in code disables its button and requests base data without a click.
            OnDataBtnClick1();
        }
        // The tip is shown by default; OnBaseDataResult hides it once play_num is above zero.
        tipLb.gameObject.SetActive(true);
    }

    protected void onHide()
    {
    }

    /// <summary>
    /// Turns on grid item i when i &lt;= value, so a value of 2.5 shows items 0, 1 and 2, a value
    /// of 0 still shows item 0, and a negative value hides them all.
    /// </summary>
    protected void SetChatList(UIGridItemList<UIBaseItem> itemList, float value)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            UIBaseItem item = itemList.GetItemAt(i);
            item.SetActive(i <= value);
        }
    }

    protected void OnTechniqueResult(JsonData json)
    {
        // Any result other than 1 leaves the score and bars as they were; int.Parse and
        // float.Parse throw if a field is not numeric.
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            scoreLb.text = json["technique_score"].ToString();
            SetChatList(yellowList, float.Parse(json["attack"].ToString()));
            SetChatList(blueList, float.Parse(json["grow"].ToString()));
            SetChatList(greenList, float.Parse(json["live"].ToString()));
            SetChatList(redList, float.Parse(json["assist"].ToString()));
        }
    }

    protected void OnTeamResult(JsonData json)
    {
        // Closed before the result is checked, so a failed reply still removes the overlay.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            List<object> list = new List<object>();
            list.Add(json["free_play_sum"].ToString());
            // Rows are plain strings in a fixed order, one per team grid item; the win ratio gets
            // a percent sign appended.
            list.Add(json["free_win_ratio"].ToString() + "%");
            list.Add(json["free_mvp_sum"].ToString());
            list.Add(json["free_today_best_sum"].ToString());

            teamDataList.SetDataList(list);
        }
    }

    protected void OnBaseDataResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            if (!dataItemList.isActived)
            {
                dataItemList.SetActive(true);
            }
            string numStr = json["play_num"].ToString();
            // The tip is visible only when no games were played: a play_num of 0 shows it and 12
            // hides it.
            tipLb.gameObject.SetActive(int.Parse(numStr) <= 0);
            List<object> list = new List<object>();

            // Each row carries a label, the reply value as text and a third int; every base row
            // passes 0.
            list.Add(new PcBaseVo("总场次：", numStr, 0));
            list.Add(new PcBaseVo("总MVP数：", json["mvp_num"].ToString(), 0));
            list.Add(new PcBaseVo("总击杀数：", json["kill_num"].ToString(), 0));
            list.Add(new PcBaseVo("总救人数：", json["help_num"].ToString(), 0));
            list.Add(new PcBaseVo("总死亡数：", json["die_num"].ToString(), 0));
            list.Add(new PcBaseVo("单场最高得分：", json["round_max_score"].ToString(), 0));
            list.Add(new PcBaseVo("单场最高连杀：", json["round_max_multi_kill"].ToString(), 0));
            list.Add(new PcBaseVo("单场最多击杀：", json["round_max_kill"].ToString(), 0));
            list.Add(new PcBaseVo("个人今日最佳：", json["today_best_num"].ToString(), 0));
            dataItemList.SetDataList(list);
        }
    }

    protected void OnAdvanceDataResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            if (!dataItemList.isActived)
            {
                dataItemList.SetActive(true);
            }
            List<object> list = new List<object>();

            // The first two rows pass 1 and 2 as the third argument instead of 0, and the count
            // rows get a suffix appended to the value.
            list.Add(new PcBaseVo("金豆：", json["bean"].ToString(), 1));
            list.Add(new PcBaseVo("最高段位：", json["star_max"].ToString(), 2));
            list.Add(new PcBaseVo("坑神：", json["team_bottom_sum"].ToString() + "次", 0));
            list.Add(new PcBaseVo("死成狗：", json["die_max_sum"].ToString() + "次", 0));
            list.Add(new PcBaseVo("躺赢：", json["team_lie_win_sum"].ToString() + "次", 0));
            list.Add(new PcBaseVo("超神：", json["super_god_sum"].ToString() + "次", 0));
            list.Add(new PcBaseVo("大神带你飞：", json["team_score_max_win_sum"].ToString() + "次", 0));
            list.Add(new PcBaseVo("三连胜：", json["three_win_sum"].ToString() + "次", 0));
            list.Add(new PcBaseVo("最高连胜记录：", json["winning_streak_max"].ToString(), 0));

            dataItemList.SetDataList(list);
        }
    }


    private void OnHelpBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.TechniqueScoreHelpPopPanel);
    }

    private void ShowBtns(int index)
    {
        for (int i = 0; i < btnList.Count; i++)
        {
            // The selected tab is disabled and every other tab enabled, so ShowBtns(1) leaves
            // button 0 clickable and button 1 greyed out.
            btnList[i].isEnabled = i != index;
        }
    }

    private void OnDataBtnClick1()
    {
        ShowBtns(0);
        // Reports a Umeng analytics event each time the tab is chosen, including the automatic
        // call from onShow.
        Umeng.Analytics.Event("personalcenter_03_04");
        NetworkUpdater.Instance.HttpReqGetGameBaseData(OnBaseDataResult, currUid);
    }

    private void OnDataBtnClick2()
    {
        ShowBtns(1);
        Umeng.Analytics.Event("personalcenter_03_05");
        NetworkUpdater.Instance.HttpReqGetGameAdvancedData(OnAdvanceDataResult, currUid);
    }

    private void OnShareBtnClick(GameObject go)
    {
        // A second click before the timer fires replaces the pending capture instead of adding
        // another one.
        if (timerId > 0)
        {
            TimerHeap.DelTimer(timerId);
        }
        shareBtn.isEnabled = false;
        // The capture is deferred to DoOnShowBtnClick after 100 timer units, and the button stays
        // disabled until then.
        timerId = TimerHeap.AddTimer(100, 0, DoOnShowBtnClick);
    }

    private void DoOnShowBtnClick()
    {
        TimerHeap.DelTimer(timerId);
        // Resetting the id to 0 means the next click starts with no pending capture.
        timerId = 0;
        // The timestamp in the name keeps successive captures from sharing a file name.
        string fileName = string.Format("PcDetailSubPage_{0}.png",MathUtil.GetTimeStamp());
        bool state = PhotoUtil.CaptureAndSaveScreenshot(fileName);
        // Sharing happens only when the screenshot was saved; either way the button is enabled
        // again.
        if (state)
        {
            ImplUtil.ShareContent(fileName);
        }
        shareBtn.isEnabled = true;
    }
    #endregion
}
