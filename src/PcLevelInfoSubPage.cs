/*
 * Shows level and star progress for the local user or for another user whose uid arrives as data,
 * with one page per level configuration. On activation it registers handlers and then renders.
 * Other users' star totals are fetched over HTTP behind the operating panel. ShowStar turns a
 * total star count into currLevel and currStar, and ShowPage compares the viewed page with
 * currLevel to decide how many star icons are lit. Page changes log an analytics event that
 * depends on the direction of the change. The share button captures and shares a screenshot after
 * a timer delay.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class PcLevelInfoSubPage : UIBaseItem
{
    /// <summary>
    /// Id of the pending share timer; 0 means no timer is pending.
    /// </summary>
    private uint timerId;
    protected string currUid;
    /// <summary>
    /// Set only by ShowStar; ShowPage compares it with the viewed page.
    /// </summary>
    private int currLevel;
    private int currStar;

    protected UISprite levelIcon;
    protected UILabel levelNameLb;
    protected UILabel currLevelLb;
    protected UILabel contentLb;
    protected UIPageCtrlBox pageCtrlBox;
    protected GameObject starListBox;
    /// <summary>
    /// starList and iconList are parallel: iconList[i] is the lit icon inside star slot i.
    /// </summary>
    protected List<UIBaseItem> starList;
    protected List<GameObject> iconList;
    protected GameObject rewardBtn;
    protected GameObject superStar;
    protected UIButton shareBtn;
    protected UILabel superStarLb;

    public PcLevelInfoSubPage(GameObject go) : base(go)
    { }

    protected override void OnConfig()
    {
        base.OnConfig();

        levelIcon = GetChild("levelIcon").GetComponent<UISprite>();
        levelNameLb = GetChild("nameLb").GetComponent<UILabel>();
        currLevelLb = GetChild("levelLb").GetComponent<UILabel>();
        contentLb = GetChild("contentLb").GetComponent<UILabel>();
		pageCtrlBox = new UIPageCtrlBox(GetChild("pageCtrlBox"));
		pageCtrlBox.showMode = false;

		GameObject obj = GetChild("starList");
        starListBox = obj;
        starList = new List<UIBaseItem>();
        iconList = new List<GameObject>();

        // One star slot for each child of the starList object. The number of children caps how
        // many stars can be drawn.
        for (int i = 0; i < obj.transform.childCount; ++i)
        {
            UIBaseItem item = new UIBaseItem(obj.transform.GetChild(i).gameObject);
            starList.Add(item);
            iconList.Add(item.GetChild("iconBg/icon"));
        }

        rewardBtn = GetChild("rewardBtn");
        shareBtn = GetChild("shareBtn").GetComponent<UIButton>();
        superStar = GetChild("superStar");
        superStarLb = GetChild("superStar/Label").GetComponent<UILabel>();

        // The reward button stays hidden; its click handler only reports that the feature is not
        // available.
        rewardBtn.SetActive(false);
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        pageCtrlBox.Dispose();
        starList.Clear();
        iconList.Clear();

        levelIcon = null;
        levelNameLb = null;
        contentLb = null;
		pageCtrlBox = null;
        starList = null;
        iconList = null;
        rewardBtn = null;
        shareBtn = null;
        superStar = null;
        superStarLb = null;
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

    protected void addEvents()
    {
		pageCtrlBox.onChanged = onPageChanged;
        UIEventListener.Get(rewardBtn, true).onClick = OnRewardBtnClick;
        UIEventListener.Get(shareBtn.gameObject, true).onClick = OnShareBtnClick;
    }

    protected void removeEvents()
    {
        pageCtrlBox.onChanged = null;
        UIEventListener.Get(rewardBtn, true).onClick = null;
        UIEventListener.Get(shareBtn.gameObject, true).onClick = null;
    }

    protected void onShow()
    {
		// ShowPage indexes dataList by page number, so paging 1..count relies on the config keys
		// running from 1 to the key count.
		Dictionary<int, LevelConfig> dataList = LevelConfig.Get();
        int maxLevel = dataList.Keys.Count;

		pageCtrlBox.page = 1;
		pageCtrlBox.totalPage = maxLevel;
        // Renders from a total of 1 star first, so the page shows something while another user's
        // real total is still loading.
        ShowStar(1);

        // Baseline page for onPageChanged's direction check.
        lastPage = pageCtrlBox.page;

        // With no data, the local user is shown.
        currUid = data == null ? LocalDataMgr.UID : (string)data;
        if (currUid == LocalDataMgr.UID)
        {
            ShowStar(LocalDataMgr.Star);
        }
        else
        {
            // The operating panel stays up until OnHttpResult closes it.
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
            NetworkUpdater.Instance.HttpReqGetGameStar(new HttpCallBack(OnHttpResult), currUid);
        }
    }

    protected void onHide()
    { }

    private void ShowStar(int totalStar)
    {
        LevelConfig config;
        uint level, star;
        // GetLevel splits the total into a level, the stars within that level and that level's
        // config; the config's Id becomes the page.
        MathUtil.GetLevel((uint)totalStar, out level, out star, out config);

        currLevel = (int)level;
        currStar = (int)star;

		pageCtrlBox.page = config.Id;
        ShowPage(config.Id);
    }

    private void ShowPage(int page)
    {
        Dictionary<int, LevelConfig> dataList = LevelConfig.Get();
        
        LevelConfig config = dataList[page];
        levelIcon.spriteName = config.Icon;
        levelNameLb.text = config.Name;
        
        // No Desc1 gives empty text. When LostRank is positive, the second line also carries a
        // "lose one star" note.
        if (string.IsNullOrEmpty(config.Desc1))
        {
            contentLb.text = string.Empty;
        }
        else if (config.LostRank > 0)
        {
            contentLb.text = string.Format("{0}，加1星\n{1}，降1星", config.Desc1, config.Desc2);
        }
        else
        {
            contentLb.text = string.Format("{0}，加1星\n{1}", config.Desc1, config.Desc2);
        }
        // The current-level marker shows only on the page of the user's own level.
        currLevelLb.gameObject.SetActive(currLevel == page);

        int starMax = (int)config.Stars;
        // Levels with more than 7 stars show a numeric counter instead of icons: 0 for levels
        // above the current one, otherwise currStar.
        if (starMax > 7)
        {
            superStar.SetActive(true);
            starListBox.SetActive(false);
            if (currLevel < page)
            {
                superStarLb.text = "0";
            }
            else
            {
                superStarLb.text = currStar.ToString();
            }
        }
        else
        {
            superStar.SetActive(false);
            starListBox.SetActive(true);
            // Smaller star sets fan out wider: 35 degrees between stars for up to 3, 30 for up to
            // 5, 25 otherwise.
            int angleOffset = 25;
            int largeAngleCount = Mathf.FloorToInt(config.Stars / 2f);
            int count = currStar;

            if (starMax <= 3)
            {
                angleOffset = 35;
            }
            else if (starMax <= 5)
            {
                angleOffset = 30;
            }

            // Lit count: none on levels above the current one, all on lower levels, and currStar
            // on the current level.
            if (currLevel < page)
            {
                count = 0;
            }
            else if (currLevel > page)
            {
                count = starMax;
            }

            for (int i = 0; i < starList.Count; ++i)
            {
                UIBaseItem baseItem = starList[i];
                Transform transform = baseItem.gameObject.transform;
                transform.localPosition = Vector3.zero;
                // Stars fan symmetrically around zero. For example, 5 stars gives largeAngleCount
                // 2 and offset 30, so the angles are 60, 30, 0, -30 and -60. 3 stars gives 35, 0
                // and -35.
                transform.localEulerAngles = new Vector3(0f, 0f, (largeAngleCount - i) * angleOffset);
                // Slots past starMax are hidden. Within the visible slots, the first count icons
                // are lit.
                baseItem.SetActive(i < starMax);
                iconList[i].SetActive(i < count);
            }
        }
    }

    int lastPage;
    protected void onPageChanged()
    {
		ShowPage(pageCtrlBox.page);
        // The page number is compared with lastPage: a lower page logs one event, a higher page
        // logs the other, and an unchanged page logs nothing.
        if (pageCtrlBox.page < lastPage)
        {
            Umeng.Analytics.Event("personalcenter_03_06");
        }
        else if (pageCtrlBox.page > lastPage)
        {
            Umeng.Analytics.Event("personalcenter_03_07");
        }
        lastPage = pageCtrlBox.page;
    }

    private void OnRewardBtnClick(GameObject go)
    {
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
    }

    private void OnShareBtnClick(GameObject go)
    {
        // Any pending timer is cancelled first, so repeated taps lead to a single capture.
        if (timerId > 0)
        {
            TimerHeap.DelTimer(timerId);
        }

        // The button stays disabled until DoOnShowBtnClick runs after the TimerHeap delay of 100.
        shareBtn.isEnabled = false;
        timerId = TimerHeap.AddTimer(100, 0, DoOnShowBtnClick);
    }

    private void DoOnShowBtnClick()
    {
        // timerId is cleared so the next click does not try to delete a timer that has already
        // fired.
        TimerHeap.DelTimer(timerId);
        timerId = 0;

        string pictureName = string.Format("PcLevelInfoSubPage_{0}.png", MathUtil.GetTimeStamp());
        // Sharing happens only when the capture reports success; the button is re-enabled either
        // way.
        if (PhotoUtil.CaptureAndSaveScreenshot(pictureName))
        {
            ImplUtil.ShareContent(pictureName);
        }

        shareBtn.isEnabled = true;
    }

    private void OnHttpResult(LitJson.JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        string uid = json["uid"].ToString();
        // A response for a uid other than the one now shown is ignored, apart from closing the
        // operating panel.
        if (uid == currUid)
        {
            ShowStar(int.Parse(json["star"].ToString()));
        }
    }
}
