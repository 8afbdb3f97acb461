/*
 * Runs the lobby screen shown before battle, with the name input, account, avatar, level stars,
 * chosen server and buttons to other panels. Server names arrive through "GetGameServerList" into
 * a static dictionary, so a later Init can rebuild the popup at once. InitPopupList restores the
 * saved server or falls back to the first one. Landing checks the name, requests skins over HTTP,
 * then stores them, swaps to the loading panel and enters the Battle stage after a short timer.
 * Handlers are attached in ShowUI and detached in CloseUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class LoginPanel : UIBase
{
    private UIInput accountIpt;
    private GameObject randomBtn;
    private GameObject landBtn;
    private UIPopupList serverPopupList;
    private GameObject setBtn;
    private GameObject teamModeBtn;
    private GameObject roomModeBtn;
    private GameObject relationBtn;
    private GameObject rankBtn;
    private GameObject clearBtn;
    private GameObject signBtn;

    private UILabel accountLbl;
    private UISprite iconSp;
    private UILabel regionLbl;
    private UISprite touXiangSp;

    private GameObject listBtn;
    private UILabel levelLbl;
    /// <summary>
    /// Seven toggles Star1–Star7; StarNumChangeEventHandler shows them up to the level's star count
    /// and checks them up to subLvl.
    /// </summary>
    private List<UIToggle> stars;
    private UIGrid starGrid;
    private UILabel starLbl;


    private GameObject receiveLogBtn;
    private GameObject showLogBtn;

    private UITable duanweiTable;
    private UISprite starSp;
    private GameObject UserInfo;
    private GameObject magicHouseBtn;
    private GameObject shareBtn;
    private GameObject friendBtn;
    private GameObject captureBtn;

    /// <summary>
    /// Static, so the last received list outlives this panel and is reused by Init on the next
    /// open; it is null until the first "GetGameServerList" event.
    /// </summary>
    private static Dictionary<string, string> serverList;

    /// <summary>
    /// Id of the timer that delays ChangeStage; cleared to 0 once it has run.
    /// </summary>
    private uint delayTimeID;

    public override void Init()
    {
        base.Init();

        accountIpt = _OPLogicBase.GetGameObject("accountIpt").GetComponent<UIInput>();
        randomBtn = _OPLogicBase.GetGameObject("randomBtn");
        landBtn = _OPLogicBase.GetGameObject("landBtn");
        serverPopupList = _OPLogicBase.GetGameObject("serverPopupList").GetComponent<UIPopupList>();
        setBtn = _OPLogicBase.GetGameObject("SetBtn");
        teamModeBtn = _OPLogicBase.GetGameObject("TeamMode");
        roomModeBtn = _OPLogicBase.GetGameObject("RoomMode");
        relationBtn = _OPLogicBase.GetGameObject("Friend");
        rankBtn = _OPLogicBase.GetGameObject("Rank");
        clearBtn = _OPLogicBase.GetGameObject("ClearBtn");

        accountLbl = _OPLogicBase.GetGameObject("account").GetComponent<UILabel>();
        iconSp = _OPLogicBase.GetGameObject("icon").GetComponent<UISprite>();
        regionLbl = _OPLogicBase.GetGameObject("Region").GetComponent<UILabel>();
        touXiangSp = _OPLogicBase.GetGameObject("touXiangBtn").GetComponent<UISprite>();

        listBtn = _OPLogicBase.GetGameObject("listBtn");
        levelLbl = _OPLogicBase.GetGameObject("levelLbl").GetComponent<UILabel>();
        starGrid = _OPLogicBase.GetGameObject("starGrid").GetComponent<UIGrid>();
        starLbl = _OPLogicBase.GetGameObject("starLbl").GetComponent<UILabel>();

        duanweiTable = _OPLogicBase.GetGameObject("duanwei").GetComponent<UITable>();
        starSp = _OPLogicBase.GetGameObject("star").GetComponent<UISprite>();


        receiveLogBtn = _OPLogicBase.GetGameObject("ReceiveLogBtn");
        showLogBtn = _OPLogicBase.GetGameObject("ShowLogBtn");

        magicHouseBtn = _OPLogicBase.GetGameObject("MagicHouseBtn");
        signBtn = _OPLogicBase.GetGameObject("SignBtn");
        shareBtn = _OPLogicBase.GetGameObject("ShareBtn"); ;
        friendBtn = _OPLogicBase.GetGameObject("friendBtn"); ;

        captureBtn = _OPLogicBase.GetGameObject("CaptureBtn");


        // The clear-cache, log and capture debug buttons are visible only when
        // CommonValue.ShowDebugBtn is set.
        clearBtn.SetActive(CommonValue.ShowDebugBtn);
        receiveLogBtn.SetActive(CommonValue.ShowDebugBtn);
        showLogBtn.SetActive(CommonValue.ShowDebugBtn);

        captureBtn.SetActive(CommonValue.ShowDebugBtn);

        stars = new List<UIToggle>();
        stars.Add(_OPLogicBase.GetGameObject("Star1").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star2").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star3").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star4").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star5").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star6").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star7").GetComponent<UIToggle>());

        UserInfo = _OPLogicBase.GetGameObject("UserInfo");
        // Prefills from local storage. With no server list received yet, InitPopupList returns
        // without touching the popup.
        accountIpt.value = LocalDataMgr.PlayerName;
        accountLbl.text = LocalDataMgr.UserName;
        InitPopupList(serverList);

    }

    private void AddEvent()
    {
        // Handlers are assigned, not added, so each ShowUI replaces the previous ones rather than
        // stacking them.
        UIEventListener.Get(randomBtn, true).onClick = OnRandName;
        UIEventListener.Get(landBtn, true).onClick = OnLandBtnClick;
        UIEventListener.Get(teamModeBtn, true).onClick = OnTeamModeClick;
        UIEventListener.Get(roomModeBtn, true).onClick = OnRoomModeClick;
        UIEventListener.Get(relationBtn, true).onClick = OnRelationBtnClick;
        UIEventListener.Get(rankBtn, true).onClick = OnRankBtnClick;

        UIEventListener.Get(clearBtn, true).onClick = OnClearBtnClick;
        UIEventListener.Get(captureBtn, true).onClick = OnCaptureBtnClick;

        UIEventListener.Get(setBtn.gameObject, true).onClick = OnSetBtnClick;
        UIEventListener.Get(listBtn, true).onClick = OnListBtnClick;
        // Replaces the whole onChange list so only OnAccountChangeCallback runs on each edit.
        accountIpt.onChange = new List<EventDelegate>() { new EventDelegate(OnAccountChangeCallback) };


        // Keeps the labels in sync while open: name and avatar changes, a new server list and star
        // changes.
        Singleton<EventManager>.Instance.AddEventListener("UserNameChange", UserNameChangeEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("TouXiangChange", TouXiangChangeEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("GetGameServerList", GetGameServerListEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("StarNumChange", StarNumChangeEventHandler);

        UIEventListener.Get(receiveLogBtn, true).onClick = OnReceiveLogBtnClick;
        UIEventListener.Get(showLogBtn, true).onClick = OnShowLogBtnClick;
        UIEventListener.Get(UserInfo, true).onClick = OnUserInfoClick;
        UIEventListener.Get(magicHouseBtn, true).onClick = OnMagicHouseClick;
        UIEventListener.Get(signBtn, true).onClick = OnSignBtnClick;

        UIEventListener.Get(shareBtn, true).onClick = OnShareBtnClick;
        UIEventListener.Get(friendBtn, true).onClick = OnFriendBtnClick;
    }
    private void RemoveEvent()
    {
        UIEventListener.Get(randomBtn, true).onClick = null;
        UIEventListener.Get(landBtn, true).onClick = null;
        UIEventListener.Get(teamModeBtn, true).onClick = null;
        UIEventListener.Get(roomModeBtn, true).onClick = null;
        UIEventListener.Get(relationBtn, true).onClick = null;
        UIEventListener.Get(rankBtn, true).onClick = null;
        
        UIEventListener.Get(clearBtn, true).onClick = null;
        UIEventListener.Get(captureBtn, true).onClick = null;


        UIEventListener.Get(setBtn, true).onClick = null;
        UIEventListener.Get(listBtn, true).onClick = null;
        // Nulls the input's onChange list; AddEvent builds a fresh one on the next show.
        accountIpt.onChange = null;

        // Removes the four global listeners added in AddEvent, using the same handler methods.
        Singleton<EventManager>.Instance.RemoveEventListener("UserNameChange", UserNameChangeEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("TouXiangChange", TouXiangChangeEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("GetGameServerList", GetGameServerListEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("StarNumChange", StarNumChangeEventHandler);

        UIEventListener.Get(receiveLogBtn, true).onClick = null;
        UIEventListener.Get(showLogBtn, true).onClick = null;

        UIEventListener.Get(UserInfo, true).onClick = null;
        UIEventListener.Get(magicHouseBtn, true).onClick = null;
        UIEventListener.Get(signBtn, true).onClick = null;
        UIEventListener.Get(shareBtn, true).onClick = null;
        UIEventListener.Get(friendBtn, true).onClick = null;
    }

    public void OnAccountChangeCallback()
    {
        // An empty name is rejected with a warning, and LocalDataMgr.PlayerName keeps its previous
        // value.
        if (string.IsNullOrEmpty(accountIpt.value))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("不允许空名字！", PopType.Warning);
            return;
        }

        LocalDataMgr.PlayerName = accountIpt.value;
    }

    private void OnRandName(GameObject go)
    {
        // Records an analytics event, then fills the input with a generated name and stores it at
        // once.
        Umeng.Analytics.Event("main_04");

        accountIpt.value = StrUtil.GetName();
        LocalDataMgr.PlayerName = accountIpt.value;
    }


    private void NotReady(GameObject go)
    {
        // Shared by the team and room mode buttons to show a "not open" notice.
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
    }

    //调试按钮 清除缓存
    private void OnClearBtnClick(GameObject go)
    {
        // Wipes all locally stored data, then confirms with a warning-style popup.
        LocalDataMgr.Clear();

        Singleton<PopMessageItemMgr>.Instance.ShowMsg("缓存清除成功!", PopType.Warning);
    }

    //调试按钮 截屏
    private void OnCaptureBtnClick(GameObject go)
    {
        // Saves a screenshot under a fixed file name without sharing it.
        PhotoUtil.CaptureAndSaveScreenshot("LoginPanel.png");
    }

    //调试按钮 接受日志
    private void OnReceiveLogBtnClick(GameObject go)
    {
        // Flips the global flag and shows its new value, so repeated clicks alternate on and off.
        CommonValue.IsReceiveLog = !CommonValue.IsReceiveLog;

        Singleton<PopMessageItemMgr>.Instance.ShowMsg("CommonValue.IsReceiveLog " + CommonValue.IsReceiveLog, PopType.Warning);
    }

    //调试按钮 显示日志
    private void OnShowLogBtnClick(GameObject go)
    {
        CommonValue.IsShowLog = !CommonValue.IsShowLog;

        Singleton<PopMessageItemMgr>.Instance.ShowMsg("CommonValue.IsShowLog " + CommonValue.IsShowLog, PopType.Warning);
    }

    private void OnUserInfoClick(GameObject go)
    {
        Umeng.Analytics.Event("main_01");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PersonalCenterPanel, null);
    }

    private void CombatGainsCallBack()
    {
        //战斗收益
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.CombatGainsPanel, null);
    }

    private void OnSetBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("main_07");
        // Passes the stored password to the user panel as its argument.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UserPanel, LocalDataMgr.Password);
    }
    private void OnListBtnClick(GameObject go)
    {
        serverPopupList.Show();
    }

    private void GetGameServerListEventHandler(object sender, EventArgs e)
    {
        // Only a string-to-string dictionary result is taken; anything else leaves the cached list
        // and popup unchanged.
        if (e is DictionaryEventArgs<string, string>
            && (e as DictionaryEventArgs<string, string>).Result is Dictionary<string, string>)
        {
            Dictionary<string, string> dic = (e as DictionaryEventArgs<string, string>).Result;
            // Cached statically before the rebuild so later panel instances start from this list.
            serverList = dic;

            InitPopupList(serverList);
        }
    }

    private void InitPopupList(Dictionary<string, string> list)
    {
        // A null or empty list returns early, leaving the popup as it was.
        if (list == null || list.Count == 0)
        {
            return;
        }

        // onChange is detached while items and value are rewritten, so those assignments cannot
        // run ChangeServer; it is attached again at the end.
        serverPopupList.onChange = null;
        serverPopupList.Clear();
        List<string> nameList = new List<string>();
        foreach (KeyValuePair<string, string> kv in list)
        {
            // Only the trimmed dictionary values are shown; the keys are not used here.
            serverPopupList.AddItem(kv.Value.Trim());
            nameList.Add(kv.Value.Trim());
        }
        //用本地存储的值初始化
        if (!string.IsNullOrEmpty(LocalDataMgr.SelectedServerName) && nameList.Contains(LocalDataMgr.SelectedServerName.Trim()))
        {
            // The saved server is kept only when its trimmed form is among the listed names.
            serverPopupList.value = LocalDataMgr.SelectedServerName;
            regionLbl.text = LocalDataMgr.SelectedServerName;
        }
        else//用默认的值初始化
        {
            // Otherwise the first value in the dictionary's enumeration order becomes the
            // selection and is saved, so the next open restores it.
            LocalDataMgr.SelectedServerName = nameList[0];
            serverPopupList.value = nameList[0];
            regionLbl.text = nameList[0];
        }
        serverPopupList.onChange = new List<EventDelegate>() { new EventDelegate(ChangeServer) };
    }

    private void ChangeServer()
    {
        // Saves the player's pick and shows it in the region label.
        LocalDataMgr.SelectedServerName = serverPopupList.value;
        regionLbl.text = serverPopupList.value;
        foreach (KeyValuePair<string, string> kv in serverList)
        {
            if (regionLbl.text == kv.Value)
            {
                break;
            }
        }
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);

        // The star handler is called directly with null arguments, which it never reads, so the
        // level display is filled before any "StarNumChange" event arrives.
        RefreshTouXiang();

        AddEvent();
        StarNumChangeEventHandler(null, null);
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    private void OnLandBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("main_02");

        if (string.IsNullOrEmpty(accountIpt.value))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("不允许空名字！", PopType.Warning);
            return;
        }

        // On a failed word check the input is selected again, so the player can edit the name
        // right away.
        if (!UnsafeConfig.CheckTextSafe(accountIpt.value))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("昵称包含敏感词汇！", PopType.Warning);
            accountIpt.isSelected = true;
            return;
        }


        // Nothing else happens until the server answers; GetSkinCallBack then moves on to the
        // battle.
        NetworkUpdater.Instance.HttpReqGetSkin(GetSkinCallBack, LocalDataMgr.UID);

    }

    private void GetSkinCallBack(JsonData data)
    {
        // Starts the panel switch first; the stage change itself waits on the timer set there.
        ShowBattleReadyPanel();
        // Each field is read as a string and parsed to int, so the response must carry all four
        // keys with numeric values or int.Parse throws.
        LocalDataMgr.RoleID = int.Parse(data["user_skin"].ToString());
        LocalDataMgr.BombID = int.Parse(data["bomb_skin"].ToString());
        LocalDataMgr.RoleFxID = int.Parse(data["user_effect"].ToString());
        LocalDataMgr.BombFxID =int.Parse( data["bomb_effect"].ToString());

    }

    

    private void ShowBattleReadyPanel()
    {
        // Replaces this panel with the loading panel and changes stage only after a 100 timer, so
        // the loading panel comes up first.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoginPanel);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoadingPanel);


        delayTimeID = TimerHeap.AddTimer(100, 0, this.ChangeStage); 
    }

    void ChangeStage()
    {
        // Removes its own timer and clears the id before switching to the Battle stage.
        TimerHeap.DelTimer(delayTimeID);
        delayTimeID = 0;

        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Battle);
    }

    private void OnRelationBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("main_09");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RelationPanel);
    }

    private void OnRankBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("main_03");
        // Opens the rank panel with no argument; RankCallBack and ShowRankPanel open the same
        // panel.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RankPanel,null);
    }

    private void RankCallBack()
    {
        ShowRankPanel();
    }

    private void ShowRankPanel()
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RankPanel,null);
    }

    private void UserNameChangeEventHandler(object sender, EventArgs e)
    {
        // Reads the name from local storage; the event's arguments are ignored.
        accountLbl.text = LocalDataMgr.UserName;
    }

    private void TouXiangChangeEventHandler(object sender, EventArgs e)
    {
        RefreshTouXiang();
    }

    private void RefreshTouXiang()
    {
        // Values 1 to 6 select one of six avatar sprites; any other value leaves the current
        // sprite unchanged.
        switch (LocalDataMgr.Touxiang)
        {
            case 1:
                touXiangSp.spriteName = "y-touxiang1";
                break;
            case 2:
                touXiangSp.spriteName = "y-touxiang2";
                break;
            case 3:
                touXiangSp.spriteName = "y-touxiang3";
                break;
            case 4:
                touXiangSp.spriteName = "y-touxiang4";
                break;
            case 5:
                touXiangSp.spriteName = "y-touxiang5";
                break;
            case 6:
                touXiangSp.spriteName = "y-touxiang6";
                break;
            default:
                break;
        }
    }

    private void StarNumChangeEventHandler(object sender, EventArgs e)
    {
        LevelConfig lvlConfig;
        uint lvl;
        uint subLvl;

        // Converts the locally stored star total into the level config and subLvl, the stars
        // earned inside that level.
        MathUtil.GetLevel((uint)LocalDataMgr.Star, out lvl, out subLvl, out lvlConfig);
        
        iconSp.spriteName = lvlConfig.Icon;
        levelLbl.text = lvlConfig.Name;
        // Label and icon are sized to content so that duanweiTable.Reposition at the end can lay
        // them out with the new widths.
        levelLbl.AssumeNaturalSize();


        // More stars per level than the seven toggles are shown as a number next to a single star
        // sprite.
        if (lvlConfig.Stars > 7)
        {
            starGrid.gameObject.SetActive(false);
            starLbl.gameObject.SetActive(true);
            starSp.gameObject.SetActive(true);
            starLbl.text = subLvl.ToString();
            starLbl.AssumeNaturalSize();
        }
        else
        {
            starGrid.gameObject.SetActive(true);
            starLbl.gameObject.SetActive(false);
            starSp.gameObject.SetActive(false);
            // Checks the first subLvl toggles and shows the first Stars of them. Example: Stars 5
            // and subLvl 3 check Star1–Star3, uncheck Star4–Star5 and hide Star6–Star7;
            // starGrid.Reposition then closes the gap.
            for (int i = 0; i < stars.Count; i++)
            {
                if (subLvl > i)
                {
                    stars[i].value = true;
                }
                else
                {
                    stars[i].value = false;
                }

                if (lvlConfig.Stars > i)
                {
                    stars[i].gameObject.SetActive(true);
                }
                else
                {
                    stars[i].gameObject.SetActive(false);
                }
            }
            starGrid.Reposition();
        }

        duanweiTable.Reposition();
    }

    private bool CheckServerList()
    {
        // With no server list it warns, starts a gate-server connection and returns false;
        // otherwise it returns true.
        if (serverList == null || serverList.Count == 0)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("未选择游戏服务器!", PopType.Warning);
            NetworkUpdater.Instance.ConnectAndLoginGateServer();
            return false;
        }
        return true;
    }

    private void DoConnectAndLoginGameerver(Action callBack)
    {
       
    }

    private void OnMagicHouseClick(GameObject go)
    {
        // Each remaining button records its analytics event and opens its panel without closing
        // this one.
        Umeng.Analytics.Event("main_10");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MagicRoomPanel, null);
    }

    private void OnSignBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("main_06");
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignPanel,null);
    }

    private void OnShareBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("main_08");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PaoPaoTangPanel, null);
    }

    private void OnFriendBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("main_05");
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.FindFriendPopPanel, null);
    }

    private void OnTeamModeClick(GameObject go)
    {
        // The team and room mode buttons record their analytics event before showing the not-open
        // notice.
        Umeng.Analytics.Event("main_11");
        NotReady(go);
    }

    private void OnRoomModeClick(GameObject go)
    {
        Umeng.Analytics.Event("main_12");
        NotReady(go);
    }

}
