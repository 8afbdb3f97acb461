/*
 * Shows a profile page for either the local user or the uid passed in as data. From it the viewer
 * can follow, subscribe to, remark, like or blacklist another player, or edit their own signature.
 * onShow chooses which controls appear from whether the uid is the local one, then either draws a
 * cached UserInfoVo at once or hides the page and fetches it; in both cases it requests the like
 * list. Server replies update the shared userVo and redraw parts of the page. A relation of 2 or
 * more counts as followed wherever it is checked, and a subscribeStatus of -1 marks the
 * subscription state as not yet loaded.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class PcHomePage : UIBaseItem
{
    /// <summary>
    /// Uid shown by the page, set in onShow and sent with the subscribe and blacklist requests.
    /// </summary>
    protected string currUid;

    private GameObject voiceBtn;
    private UserInfoBox userInfo;
    private GameObject paopaoBtn;

    private GameObject btnList;
    private TweenAlpha tipBox;
    private GameObject headBtn;
    private GameObject newVoiceTip;
    private GameObject voiceBox;
    private GameObject playBtn;
    private UILabel voiceTimeLb;
    private UILabel playTimesLb;
    private GameObject followBtn;
    private GameObject witnessABattleBtn;
    private GameObject joinGameBtn;
    private GameObject blackListBtn;
    private GameObject moreBtn;
    private UIPopMenuBase popMenu;
    private UIButton subscribeBtn;
    private UIButton remarkBtn;
    private UILabel subscribeBtnLb;
    private LikeButton likeBtn;
    private UILabel likeCountLb;
    private UIButton followStateUI;
    private UIGridItemList<LikeMiniHeadListItem> itemList;
    private UILabel followLb;
    private UILabel fansLb; //粉丝
    private UILabel likeLb;//被赞
    private UIInputAutoSubmit inputText;
    private UIInputAutoSubmit inputAddress;
    private UISprite inputTextBg;
    /// <summary>
    /// Part of the PlayerPrefs key that counts voice plays; the new-voice tip appears while that
    /// count is below 1.
    /// </summary>
    private string voiceVer;
    /// <summary>
    /// Cached record for the shown uid from UserInfoVo.GetData, shared by every handler; follow and
    /// subscribe replies write back into it.
    /// </summary>
    private UserInfoVo userVo;

    public PcHomePage(GameObject go) : base(go)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        voiceBtn = GetChild("voiceBtn");
        userInfo = new UserInfoBox(GetChild("userInfoBox"));
        paopaoBtn = GetChild("userInfoBox/ppidBg");
        btnList = GetChild("btnList");
        tipBox = GetChild("tipBox").GetComponent<TweenAlpha>();
        // The signature-saved tip starts hidden and is shown only by OnIntroResult.
        tipBox.gameObject.SetActive(false);
        headBtn = GetChild("headBtn");
        newVoiceTip = GetChild("voiceBtn/newIcon");
        voiceBox = GetChild("voiceBox");
        playBtn = GetChild(voiceBox, "playBtn");
        voiceTimeLb = GetChild(playBtn, "Label").GetComponent<UILabel>();
        playTimesLb = GetChild(voiceBox, "Label").GetComponent<UILabel>();
        followBtn = GetChild(btnList, "button (1)");
        witnessABattleBtn = GetChild(btnList, "button (2)");
        joinGameBtn = GetChild(btnList, "button (3)");
        blackListBtn = GetChild(btnList, "button (4)");
        moreBtn = GetChild(btnList, "button (5)");

        popMenu = new UIPopMenuBase(GetChild("menuListBox"));
        subscribeBtn = GetChild(popMenu.gameObject, "Grid/button (1)").GetComponent<UIButton>();
        remarkBtn = GetChild(popMenu.gameObject, "Grid/button (2)").GetComponent<UIButton>();
        subscribeBtnLb = GetChild(subscribeBtn.gameObject, "Label").GetComponent<UILabel>();

        inputText = new UIInputAutoSubmit(GetChild("inputText"));
        inputAddress = new UIInputAutoSubmit(GetChild("inputAddress"));
        inputText.autoResize = true;
        followStateUI = followBtn.GetComponent<UIButton>();
        itemList = new UIGridItemList<LikeMiniHeadListItem>(GetChild("likeBox/iconList"));
        followLb = GetChild("fansList/button (1)/valueLb").GetComponent<UILabel>();
        fansLb = GetChild("fansList/button (2)/valueLb").GetComponent<UILabel>();
        likeLb = GetChild("fansList/button (3)/valueLb").GetComponent<UILabel>();
        likeBtn = new LikeButton(GetChild("likeBox/likeBtn"));
        likeCountLb = GetChild("likeBox/countLb").GetComponent<UILabel>();
    }

    public override void Dispose()
    {
        // Handlers are unbound first because removeEvents dereferences the child objects that are
        // disposed and nulled below.
        removeEvents();
        userInfo.Dispose();
        itemList.Dispose();
        likeBtn.Dispose();
        inputText.Dispose();
        popMenu.Dispose();
        inputAddress.Dispose();
        voiceBtn = null;
        userInfo = null;
        paopaoBtn = null;
        btnList = null;
        popMenu = null;
        tipBox = null;
        headBtn = null;
        newVoiceTip = null;
        voiceBox = null;
        playBtn = null;
        voiceTimeLb = null;
        playTimesLb = null;
        followBtn = null;
        witnessABattleBtn = null;
        joinGameBtn = null;
        blackListBtn = null;
        moreBtn = null;
        subscribeBtn = null;
        remarkBtn = null;
        subscribeBtnLb = null;
        followStateUI = null;
        likeBtn = null;
        likeCountLb = null;
        itemList = null;
        followLb = null;
        fansLb = null;
        likeLb = null;
        // Base disposal runs last, after all children are released.
        base.Dispose();
    }

    protected override void OnActive(bool value)
    {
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

    #region Custom functions

    private void addEvents()
    {
        UIEventListener.Get(voiceBtn).onClick = OnVoiceBtnClick;
        UIEventListener.Get(playBtn).onClick = OnPlayBtnClick;
        UIEventListener.Get(headBtn).onClick = OnHeadBtnClick;
        UIEventListener.Get(paopaoBtn).onClick = OnPaoPaoBtnClick;
        UIEventListener.Get(followBtn).onClick = OnFollowBtnClick;
        UIEventListener.Get(witnessABattleBtn).onClick = NotReady;
        UIEventListener.Get(joinGameBtn).onClick = NotReady;

        UIEventListener.Get(blackListBtn).onClick = OnBlackBtnClick;
        UIEventListener.Get(moreBtn).onClick = OnMoreBtnClick;

        UIEventListener.Get(inputText.gameObject).onClick = OnNameClick;
        UIEventListener.Get(inputAddress.gameObject).onClick = OnAddressClick;

        EventDelegate.Add(subscribeBtn.onClick, OnSubscribeBtnClick);
        EventDelegate.Add(remarkBtn.onClick, OnRemarkBtnClick);
        inputText.onFinished = OnFinished;
    }

    private void removeEvents()
    {
        UIEventListener.Get(voiceBtn).onClick = null;
        UIEventListener.Get(playBtn).onClick = null;
        UIEventListener.Get(headBtn).onClick = null;
        UIEventListener.Get(paopaoBtn).onClick = null;
        UIEventListener.Get(followBtn).onClick = null;
        UIEventListener.Get(witnessABattleBtn).onClick = null;
        UIEventListener.Get(joinGameBtn).onClick = null;

        UIEventListener.Get(blackListBtn).onClick = null;
        UIEventListener.Get(moreBtn).onClick = null;

        UIEventListener.Get(inputAddress.gameObject).onClick = null;

        EventDelegate.Remove(subscribeBtn.onClick, OnSubscribeBtnClick);
        EventDelegate.Remove(remarkBtn.onClick, OnRemarkBtnClick);

        inputText.onFinished = null;
    }

    private void onShow()
    {
        // Falls back to the local uid when no uid is passed, so the page then shows the viewer's
        // own profile.
        string uId = LocalDataMgr.UID;

        if (data != null)
            uId = (string) data;

        currUid = uId;
        userVo = UserInfoVo.GetData(uId);
        bool isSelf = uId == LocalDataMgr.UID;
        // isSelf gates the controls: the action buttons appear only for others, and the head
        // button and the signature and address inputs appear only for the viewer's own profile.
        btnList.SetActive(!isSelf);
        voiceBtn.SetActive(false);
        headBtn.SetActive(isSelf);
        tipBox.gameObject.SetActive(false);
        newVoiceTip.SetActive(false);
        voiceBox.SetActive(false);

        inputText.SetActive(isSelf);
        inputAddress.SetActive(isSelf);
        likeBtn.SetData(uId);
        // The like count and the like grid are reset so values from a previous profile do not show
        // before the new data arrives.
        likeCountLb.text = "0";
        // The value -1 makes the first More click query the subscription status from the server.
        userVo.subscribeStatus = -1;
        itemList.SetActive(false);
        // remarkChanged is called back on remark edits and writes only while the page is active.
        UserInfoVo.AddRemarkCallBack(remarkChanged);
        if (userVo.IsValid())
        {
            ShowUserInfo(userVo);
        }
        else
        {
            // The page is hidden during the fetch and made visible again by OnHttpResult on result
            // 1; on any other result it stays hidden.
            gameObject.SetActive(false);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
            NetworkUpdater.Instance.HttpReqUserInfoByUID(OnHttpResult, uId);
        }
        // Sent in both branches, so the like grid loads whether or not the profile was cached.
        NetworkUpdater.Instance.HttpReqGetLikeList(OnHttpLikeListResult, uId, 1);
    }

    private void ShowUserInfo(UserInfoVo vo)
    {
        userInfo.uid = vo.uid;
        userInfo.SetName(vo.userName);
        userInfo.SetPPID(vo.ppid.ToString());
        userInfo.SetSex(vo.sex);
        userInfo.SetHeadIcon(vo.headIcon, vo.headImage);
        userInfo.SetSignature(vo.intro);

        remarkChanged();
        // Voice length is shown with a trailing double quote, so a voiceTime of 12 displays as
        // 12"; the voice box appears only when voiceTime is above 0.
        voiceTimeLb.text = string.Format("{0}\"", vo.voiceTime);
        playTimesLb.text = string.Format("播放次数：{0}\"", vo.voicePlayTimes);
        voiceBox.SetActive(vo.voiceTime > 0);
        followLb.text = vo.followNum.ToString();
        fansLb.text = vo.fansNum.ToString();
        likeLb.text = vo.likeNum.ToString();
        // The like counter copies the liked-count label instead of reading the like list.
        likeCountLb.text = likeLb.text;
    }

    #endregion

    private void onHide()
    {
    }

    void remarkChanged()
    {
        if (isActived)
        {
            // Ignored while the page is inactive, so remark callbacks that arrive while it is
            // hidden change nothing.
            userInfo.SetRemark(userVo.remark, 1);
        }
    }

    private void OnHttpResult(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            gameObject.SetActive(true);
            // The reply's fid picks the cached record that ParseJson fills in, and that record's
            // relation drives the follow sprite.
            UserInfoVo vo = UserInfoVo.GetData(json["fid"].ToString());
            vo.ParseJson(json);
            remarkChanged();
            UpdateFollowState(vo.relation);
            ShowUserInfo(userVo);
            // This is the key OnVoiceBtnClick increments, so the tip shows only until this voice
            // has been opened once.
            if (PlayerPrefs.GetInt("VoicePlayTimes" + userInfo.uid + voiceVer, 0) < 1)
            {
                newVoiceTip.SetActive(true);
            }
            // When the profile is the local user's, the head icon and image are copied into
            // LocalDataMgr.
            if (vo.uid == LocalDataMgr.UID)
            {
                LocalDataMgr.Touxiang = vo.headIcon;
                LocalDataMgr.HeadImage = vo.headImage;
            }
        }
    }

    private void OnHttpLikeListResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            if (!itemList.isActived)
                itemList.SetActive(true);

            // Every element of likes is copied into a new list and bound to the avatar grid, which
            // is shown only after a result of 1.
            JsonData dataListJson = json["likes"];
            List<JsonData> dataList = new List<JsonData>();
            for (int i = 0; i < dataListJson.Count; i++)
            {
                dataList.Add(dataListJson[i]);
            }
            itemList.SetDataList(dataList);
        }
    }


    private void UpdateFollowState(int status)
    {
        // A status of 2 or more picks the followed sprite, and anything lower picks the follow
        // sprite.
        followStateUI.normalSprite = status >= 2 ? "g-yiguanzhu" : "g-guanzhu";
    }

    private void UpdateSubscribeState()
    {
        // Status 0 shows the subscribe label and any other value the unsubscribe label; callers
        // reach this only after the status has been loaded from the server.
        if (userVo.subscribeStatus == 0)
        {
            subscribeBtnLb.text = "订阅";
        }
        else
        {
            subscribeBtnLb.text = "取消订阅";
        }
    }

    private void OnHttpFollowStateChanged(JsonData json)
    {
        // The relation in the reply is stored and redrawn without checking result.
        userVo.relation = int.Parse(json["relation"].ToString());
        UpdateFollowState(userVo.relation);
    }

    private void OnIntroResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            tipBox.gameObject.SetActive(true);
            // Rewinds the fade so it replays on each successful save.
            tipBox.ResetToBeginning();
            tipBox.Play(true);
        }
    }

    private void OnSubscribeResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            userVo.subscribeStatus = int.Parse(json["status"].ToString());
            // The label is refreshed only if the menu is still open; otherwise the stored status
            // is used on the next More click.
            if (popMenu.isActived)
            {
                UpdateSubscribeState();
            }
        }
    }

    private void OnBlackAddResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("已经加入黑名单!", PopType.Common);
        }
    }

    private void NotReady(GameObject go)
    {
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
    }

    private void OnVoiceBtnClick(GameObject go)
    {
        // Counts plays per uid and voiceVer in PlayerPrefs; OnHttpResult reads the same key to
        // decide the new-voice tip.
        string strPlayerPrefsKey = "VoicePlayTimes" + userInfo.uid + voiceVer;
        int tempPlayTimes = PlayerPrefs.GetInt(strPlayerPrefsKey, 0);
        PlayerPrefs.SetInt(strPlayerPrefsKey, tempPlayTimes + 1);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RecordVoicePopPanel);
    }

    private void OnPlayBtnClick(GameObject go)
    {

    }

    private void OnHeadBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("personalcenter_01_01");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.HeadIconsPopPanel);
    }

    private void OnPaoPaoBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PaoPaoHelpPopPanel);
    }

    private void OnFollowBtnClick(GameObject go)
    {
        // A relation below 2 sends a follow request; 2 or more sends an unfollow.
        if (userVo.relation < 2)
        {
            NetworkUpdater.Instance.HttpReqGetFollowAdd(OnHttpFollowStateChanged, userInfo.uid);
        }
        else
        {
            NetworkUpdater.Instance.HttpReqGetFollowDel(OnHttpFollowStateChanged, userInfo.uid);
        }
    }

    private void OnBlackBtnClick(GameObject go)
    {
        DialogViewData data = new DialogViewData();
        // The user name is wrapped in NGUI colour markup, and the dialog's answer comes back
        // through OnDialogClick.
        data.text = string.Format("你确定要把[F0384A]{0}[-]加入\n黑名单吗?", userVo.userName);
        data.onDialogClick = OnDialogClick;
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MiniDialogPopPanel, data);
    }

    private void OnMoreBtnClick(GameObject go)
    {
        popMenu.SetActive(true);
        // The status is fetched once per show, and later opens reuse the stored value.
        if (userVo.subscribeStatus < 0)
        {
            NetworkUpdater.Instance.HttpReqSubscribeStatus(OnSubscribeResult, currUid);
        }
        else
        {
            UpdateSubscribeState();
        }
    }

    private void OnFinished()
    {
        string text = inputText.value;
        // Rejected text shows a warning and reselects the input, leaving userVo.intro unchanged.
        if (!UnsafeConfig.CheckTextSafe(text))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("个性签名包含敏感词汇！", PopType.Warning);
            inputText.isSelected = true;
            return;
        }
        // The local intro is updated before the server replies; OnIntroResult only plays the tip
        // when the save succeeds.
        userVo.intro = text;
        NetworkUpdater.Instance.HttpReqModifyIntro(OnIntroResult, text);
    }

    private void OnSubscribeBtnClick()
    {
        // The menu closes first; a status of 0 sends a subscribe request and any other value an
        // unsubscribe request, and OnSubscribeResult stores the status from the reply.
        popMenu.SetActive(false);
        if (userVo.subscribeStatus == 0)
        {
            NetworkUpdater.Instance.HttpReqSubscribeAdd(OnSubscribeResult, currUid);
        }
        else
        {
            NetworkUpdater.Instance.HttpReqSubscribeDel(OnSubscribeResult, currUid);
        }
    }

    private void OnRemarkBtnClick()
    {
        popMenu.SetActive(false);
        // Remarks can be edited only for a player with a relation of 2 or more; anyone else gets a
        // notice instead.
        if (userVo.relation >= 2)
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RemarkEditPopPanel, userVo.uid);
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("先关注才能改备注", PopType.Common);
        }
    }

    private void OnDialogClick(int flag)
    {
        // Only YES from the confirm dialog adds the player to the blacklist.
        if (flag == DialogViewData.YES)
        {
            NetworkUpdater.Instance.HttpReqGetBlackListAdd(OnBlackAddResult, currUid);
        }
    }

    void OnNameClick(GameObject go)
    {
        // The name and address inputs only report Umeng analytics events when clicked.
        Umeng.Analytics.Event("personalcenter_01_03");
    }

    void OnAddressClick(GameObject go)
    {
        Umeng.Analytics.Event("personalcenter_01_02");
    }
}
