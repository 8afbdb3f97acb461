/*
 * Runs the monthly sign-in panel. OnShow builds the day list from SignConfig for the current
 * month. It marks past days as missed (status 1), trims the list to the month's length, resets the
 * cumulative rewards and selects today. It then shows the operating panel and asks the server for
 * sign info and money. HttpReqGetSignInfo closes that panel, marks the signed days and claimed
 * rewards as status 2, and recomputes which rewards are claimable. The sign button signs today
 * directly, or opens the pay-to-sign popup for a past day; that popup's "OnSignByMoney" event
 * leads to the same sign request. OnHide removes every listener OnShow added.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SignPanel : Mediator
{
    private GameObject closeBtn;
    private GameObject blockBtn;
    private UIButton signBtn;
    private UILabel signBtnLb;
    private UILabel hadSingLb;
    private UILabel notSingLb;
    private UIGridItemList<SignDayListItem> itemList;
    private UIGridItemList<SignAccumulativeAwardListItem> accumulativeList;
    private UIGridItemList<SignAwardListItem> awardList;
    private List<SignConfig> dataList;


    private List<SignAccumulativeAwardCofing> awardDataList;
    /// <summary>
    /// Default values. A successful sign-info response replaces both with the server's base and
    /// multiple.
    /// </summary>
    private int moneyBase = 10;//漏签1天，需要签到的次数
    private int moneyMultiple = 2;//漏签1天，比前一次需要多做的次数
    private int totalDays;
    private int today;
    /// <summary>
    /// Total signed days reported by the server. It decides which cumulative rewards are claimable
    /// and how many days count as missed.
    /// </summary>
    private int totalSign;
    /// <summary>
    /// The day last passed to ShowToDayAward. The sign button acts on it.
    /// </summary>
    private SignConfig currSignVo;

    public SignPanel()
        : base()
    {
    }

    public override void Init()
    {
        showMode = UIShowMode.destroy;
        blockBtn = GetChild("Block");
        closeBtn = GetChild("closeBtn");
        signBtn = GetChild("signBtn").GetComponent<UIButton>();
        signBtnLb = GetChild("signBtn/Label").GetComponent<UILabel>();
        hadSingLb = GetChild("hadSingLb").GetComponent<UILabel>();
        notSingLb = GetChild("notSingLb").GetComponent<UILabel>();
        itemList = new UIGridItemList<SignDayListItem>(GetChild("Grid"));
        accumulativeList = new UIGridItemList<SignAccumulativeAwardListItem>(GetChild("moreAwardBox/Grid"));
        awardList = new UIGridItemList<SignAwardListItem>(GetChild("moreAwardBox/awardList"));
    }

    protected override void OnDispose()
    {
        itemList.Dispose();
        accumulativeList.Dispose();
        awardList.Dispose();
        base.OnDispose();
        blockBtn = null;
        closeBtn = null;
        signBtn = null;
        signBtnLb = null;
        hadSingLb = null;
        notSingLb = null;
        itemList = null;
        accumulativeList = null;
        awardList = null;
    }

    protected override void OnShow()
    {
        base.OnShow();

        DateTime now = System.DateTime.Now;
        totalDays = DateTime.DaysInMonth(now.Year, now.Month);
        today = now.Day;

        dataList = SignConfig.Get(now.Month);
        // Assumes the config list has at least totalDays entries in day order. Days before today
        // get status 1 and the rest get 0. For example, with today 10, days 1–9 are 1 and day 10
        // is 0 and flagged as today.
        for (int i = 0; i < totalDays; i++)
        {
            SignConfig config = dataList[i];
            config.status = config.Id < today ? 1 : 0;
            config.isToday = config.Id == today;
        }

        // Removes rows past the month's length, e.g. the list is cut down to 28 entries in a
        // 28-day February.
        while (dataList.Count > totalDays)
        {
            dataList.RemoveAt(dataList.Count - 1);
        }

        itemList.SetDataList(dataList);


        awardDataList = SignAccumulativeAwardCofing.Get(now.Month);
        for (int i = 0; i < awardDataList.Count; i++)
        {
            // Resets the reward statuses before the server reports which rewards have been
            // claimed.
            awardDataList[i].status = 0;
        }
        accumulativeList.SetDataList(awardDataList);

        // Days are 1-based, so today's entry sits at index today - 1.
        ShowToDayAward(dataList[today - 1]);

        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);

        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(blockBtn).onClick = OnCloseBtnClick;

        EventDelegate.Add(signBtn.onClick, OnSignBtnClick);
        Singleton<EventManager>.Instance.AddEventListener("OnClickSignDayListItem", OnItemClick);
        Singleton<EventManager>.Instance.AddEventListener("OnSignByMoney", OnSignByMoney);
        Singleton<EventManager>.Instance.AddEventListener("UpdateSignAccumulativeList", UpdateSignAccumulativeList);


        // Both requests answer asynchronously. The sign info callback also closes the operating
        // panel opened above.
        NetworkUpdater.Instance.HttpReqGetSignInfo(HttpReqGetSignInfo);
        NetworkUpdater.Instance.HttpReqGetMoney(OnMoneyResult);
    }

    protected override void OnHide()
    {
        base.OnHide();

        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(blockBtn).onClick = null;

        EventDelegate.Remove(signBtn.onClick, OnSignBtnClick);
        Singleton<EventManager>.Instance.RemoveEventListener("OnClickSignDayListItem", OnItemClick);
        Singleton<EventManager>.Instance.RemoveEventListener("OnSignByMoney", OnSignByMoney);
        Singleton<EventManager>.Instance.RemoveEventListener("UpdateSignAccumulativeList", UpdateSignAccumulativeList);
    }

    private void UpdateButton(bool value)
    {
        signBtn.isEnabled = value;
        signBtnLb.text = value ? "签到" : "已签";
    }

    private void OnSignBtnClick()
    {
        SignConfig vo = currSignVo;
        // Already-signed days stop here, whichever day is selected.
        if (vo.status == 2)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("奖励已领取", PopType.Common);
            return;
        }

        // Negative offsets are past days. The price grows with the distance, e.g. day 7 when today
        // is 10 gives offset -3 and needNum 10 - (-3 × 2) = 16 with the default values.
        int offset = vo.Id - today;
        if (offset == 0)
        {
            //今天
            NetworkUpdater.Instance.HttpReqSign(HttpReqSign, vo.Id);
            Umeng.Analytics.Event("signin_01");
        }
        else if (offset < 0)
        {
            vo.needNum = moneyBase - offset * moneyMultiple;
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignByMoneyPopPanel, vo);
            Umeng.Analytics.Event("signin_02");
        }
        else
        {
            // The format string has no placeholder, so offset is not shown in the message.
            Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("超出时间范围", offset), PopType.Common);
        }
    }

    private void ShowToDayAward(SignConfig vo)
    {
        currSignVo = vo;
        awardList.SetDataList(vo.awardList);
        // The first sprite is used for a missed day, or for today while it is not yet signed.
        signBtn.normalSprite = (vo.status == 1 || (vo.isToday && vo.status != 2)) ? "g-shangchuanluyin1" : "g-shangchuanluyin2";

        // The static selected id is set before the grid refresh, so the day cells redraw their
        // frames with the new selection.
        SignConfig.selectedId = vo.Id;
        itemList.Refresh();

        if (vo.status == 2)
        {
            signBtnLb.text = "已签";
        }
        else if (vo.status == 1)
        {
            signBtnLb.text = "补签";
        }
        else
        {
            signBtnLb.text = "签到";
        }
    }

    private void OnItemClick(object data, EventArgs args)
    {
        SignConfig vo = data as SignConfig;
        ShowToDayAward(vo);
    }

    /// <summary>
    /// Raised with the day once the pay-to-sign popup confirms. It sends the same sign request as
    /// today's sign and closes the popup; the result arrives in HttpReqSign.
    /// </summary>
    private void OnSignByMoney(object data, EventArgs args)
    {
        SignConfig vo = data as SignConfig;
        NetworkUpdater.Instance.HttpReqSign(HttpReqSign, vo.Id);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.SignByMoneyPopPanel);
    }


    private void UpdateSignAccumulativeList(object data, EventArgs args)
    {
        accumulativeList.Refresh();
    }

    /// <summary>
    /// Claimed rewards (2) keep their status. Each other reward becomes 1 once SignDays ≤
    /// totalSign, else 0. For example, with totalSign 7, a 5-day reward becomes 1 and a 10-day
    /// reward becomes 0.
    /// </summary>
    private void UpdateAwwardStatus()
    {
        for (int i = 0; i < awardDataList.Count; i++)
        {
            SignAccumulativeAwardCofing vo = awardDataList[i];
            if (vo.status != 2)
            {
                vo.status = vo.SignDays <= totalSign ? 1 : 0;
            }
        }

        accumulativeList.Refresh();
    }

    //http
    private void HttpReqGetSignInfo(LitJson.JsonData json)
    {
        // The operating panel closes before the result is checked, so it also closes on failure.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

        int result = int.Parse(json["result"].ToString());
        if (result == (int)HttpRequest.REQUEST_SUCCESS)
        {
            totalSign = int.Parse(json["sign_num"].ToString());
            moneyBase = int.Parse(json["base"].ToString());
            moneyMultiple = int.Parse(json["multiple"].ToString());
            int continueNum = int.Parse(json["continue_sign_num"].ToString());

            LitJson.JsonData list = json["sign_day_list"];
            LitJson.JsonData list2 = json["award_id_list"];

            hadSingLb.text = string.Format("[439B9E]连续签到：{0}天[-]", continueNum);
            // Missed days are today minus signed days, e.g. today 10 with 7 signed shows 3. Today
            // counts as missed until it is signed.
            notSingLb.text = string.Format("[439B9E]漏签天数：[FF0000]{0}[-]天[-]", today - totalSign);

            for (int i = 0; i < list.Count; i++)
            {
                int day = int.Parse(list[i]["day"].ToString());
                // Server days are 1-based and map to index day - 1.
                dataList[day - 1].status = 2;
            }
            itemList.Refresh();
            // The selected day is redrawn so its button reflects the statuses just received.
            ShowToDayAward(currSignVo);

            for (int i = 0; i < list2.Count; i++)
            {
                int id = int.Parse(list2[i]["award_id"].ToString());
                // Reward ids are 1-based positions in awardDataList.
                SignAccumulativeAwardCofing vo = awardDataList[id - 1];
                vo.status = 2;
            }

            // Runs after the claimed flags are set, so claimed rewards keep status 2.
            UpdateAwwardStatus();
        }
    }

    private void HttpReqSign(LitJson.JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == (int)HttpRequest.REQUEST_SUCCESS)
        {
            totalSign = int.Parse(json["sign_num"].ToString());
            int continueNum = int.Parse(json["continue_sign_num"].ToString());
            int day = int.Parse(json["day"].ToString());
            hadSingLb.text = string.Format("[439B9E]连续签到：{0}天[-]", continueNum);
            notSingLb.text = string.Format("[439B9E]漏签天数：[FF0000]{0}[-]天[-]", today - totalSign);

            // The day is only updated when the response carries a positive value.
            if (day > 0)
            {
                SignConfig vo = dataList[day - 1];
                if (vo.status != 2)
                {
                    vo.status = 2;
                }
                // Only the signed day's cell is redrawn, not the whole grid.
                itemList.GetItemAt(day - 1).Refresh();

                // The button is updated only when the signed day is the one currently selected.
                if (day == currSignVo.Id)
                {
                    ShowToDayAward(currSignVo);
                }
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignGotAwardPopPanel, vo);
            }

            UpdateAwwardStatus();
        }
    }

    private void OnMoneyResult(LitJson.JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == (int)HttpRequest.REQUEST_SUCCESS)
        {
            // Stores the currency balances from a successful money response in LocalDataMgr.
            LocalDataMgr.Bean = int.Parse(json["bean"].ToString());
            LocalDataMgr.Sweet = int.Parse(json["sweet"].ToString());
        }
    }

}
