/*
 * Popup showing a user's profile, like count, follow state and level for the uid passed as data,
 * or for the local player when none is given. OnShow hides the panel until a UserInfoVo is ready.
 * A cached vo within its timeout is shown at once; otherwise a loading panel opens, and the
 * HttpReqUserInfoByUID reply fills the shared vo and reveals the popup. onLikeAdd bumps the shown
 * count, and follow replies redraw the follow button.
 */
using UnityEngine;

public class UserInfoPopPanel : Mediator
{
    protected string currUid;
    protected int followState;

    private GameObject blockBtn;
    private GameObject homeBtn;
    private UserInfoBox userInfo;
    private UILabel likeLb;
    private GameObject followBtn;
    private GameObject chatBtn;
    private LikeButton likeBtn;
    private UIButton followStateUI;
    private LevelInfoBox levelInfoBox;
    private TweenScale tween;
    private UserInfoVo vo;

    public override void Init()
    {
        showMode = UIShowMode.destroy;
        blockBtn = GetChild("Block");

        GameObject root =  GetChild("frame");

        homeBtn = GetChild(root, "homeBtn");
        userInfo = new UserInfoBox(GetChild(root, "userInfoBox"));
        likeLb = GetChild(root, "countLb").GetComponent<UILabel>();
        followBtn = GetChild(root, "followBtn");
        chatBtn = GetChild(root, "chatBtn");
        likeBtn = new LikeButton(GetChild(root, "likeBtn"));
        followStateUI = followBtn.GetComponent<UIButton>();
        levelInfoBox = new LevelInfoBox(GetChild(root, "levelIcon"), "tableBox/0Label", "tableBox/itemList");
        levelInfoBox.levelLb = GetChild(root, "levelLb").GetComponent<UILabel>();

        tween = root.GetComponent<TweenScale>();
    }

    protected override void OnShow()
    {
        base.OnShow();

        UIEventListener.Get(blockBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(homeBtn).onClick = OnHomeBtnClick;
        UIEventListener.Get(followBtn).onClick = OnFollowBtnClick;
        UIEventListener.Get(chatBtn).onClick = NotReady;
        likeBtn.onLikeAdd = onLikeAdded;

        string uid = LocalDataMgr.UID;
        if (m_data != null)
        {
            uid = (string)m_data;
        }
        currUid = uid;
        // Setting the like button's uid starts its own free-like count request.
        likeBtn.SetData(uid);

        // The panel stays hidden until ShowUserInfo activates it, so a half-filled profile is not
        // visible.
        gameObject.SetActive(false);

        vo = UserInfoVo.GetData(uid);
        if (vo.IsValid())
        {
            ShowUserInfo(vo);
        }
        else
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
            NetworkUpdater.Instance.HttpReqUserInfoByUID(OnHttpResult, uid);
        }
    }

    protected override void OnHide()
    {
        base.OnHide();

        UIEventListener.Get(blockBtn).onClick = null;
        UIEventListener.Get(homeBtn).onClick = null;
        UIEventListener.Get(followBtn).onClick = null;
        UIEventListener.Get(chatBtn).onClick = null;
        likeBtn.onLikeAdd = null;
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        userInfo.Dispose();
        levelInfoBox.Dispose();

        blockBtn = null;
        userInfo = null;
        likeLb = null;
        followBtn = null;
        chatBtn = null;
        followStateUI = null;
        levelInfoBox = null;
    }

    private void ShowUserInfo(UserInfoVo vo)
    {
        gameObject.SetActive(true);

        userInfo.uid = vo.uid;
        userInfo.SetName(vo.userName);
        userInfo.SetPPID(vo.ppid.ToString());
        userInfo.SetSex(vo.sex);
        userInfo.SetHeadIcon(vo.headIcon, vo.headImage);
        userInfo.SetSignature(vo.intro);
        likeLb.text = vo.likeNum.ToString();

        UpdateFollowState(vo.relation);
        
        levelInfoBox.SetTotalStar(vo.star);
    }

    private void OnHttpResult(LitJson.JsonData json)
    {
        // The loading panel closes on any reply, but a result other than 1 leaves the popup
        // hidden.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // The vo is looked up by the reply's fid, so ParseJson accepts the data because fid
            // equals that vo's uid.
            vo = UserInfoVo.GetData(json["fid"].ToString());
            vo.ParseJson(json);
            ShowUserInfo(vo);
        }
    }

    private void UpdateFollowState(int state)
    {
        followState = state;
        // State 1 disables the button; states 1 and 2 share one sprite, 3 has its own, and every
        // other value, including 0, gets the default.
        followStateUI.enabled = (state != 1);
        if (state == 1 || state == 2)
        {
            followStateUI.normalSprite = "g-yiguanzhu";
        }
        else if (state == 3)
        {
            followStateUI.normalSprite = "g-xianghuguanzhu";
        }
        else
        {
            followStateUI.normalSprite = "g-guanzhu";
        }
    }
    
    private void OnHttpFollowStateChanged(LitJson.JsonData json)
    {
        UpdateFollowState(int.Parse(json["relation"].ToString()));
    }

    private void NotReady(GameObject go)
    {
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
    }

    private void OnHomeBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.PersonalCenterPanel);
        // The personal center is closed first and then shown for this popup's uid, after which the
        // popup itself closes.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PersonalCenterPanel, currUid);
        OnCloseBtnClick(go);
    }

    private void OnFollowBtnClick(GameObject go)
    {
        // Only state 0 sends a follow request; any other state sends an unfollow, and the reply's
        // relation redraws the button.
        if (followState == 0)
        {
            NetworkUpdater.Instance.HttpReqGetFollowAdd(OnHttpFollowStateChanged, userInfo.uid);
        }
        else
        {
            NetworkUpdater.Instance.HttpReqGetFollowDel(OnHttpFollowStateChanged, userInfo.uid);
        }
    }

    private void onLikeAdded()
    {
        if (vo != null)
        {
            // The count is raised on the cached vo rather than refetched, so later popups for this
            // uid show it too.
            vo.likeNum++;
            likeLb.text = vo.likeNum.ToString();
        }
    }
}
