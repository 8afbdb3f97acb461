/*
 * Displays one row of the level ranking list: head icon, sex icon, rank, name, an optional remark
 * and the player's star total through a LevelInfoBox. OnConfig caches the widgets and the name
 * label's starting position, SetData fills them from a RankLevelVo, and clicking an active row
 * opens the user's personal center.
 */
using UnityEngine;

public class RankLevelListItem : UIBaseItem
{
    private HeadIconBox headIconBox;
    private UILabel nameLb;
    private UILabel sortLb;
    private UILabel remarkLb;
    private UISprite sexIcon;
    private LevelInfoBox levelInfoBox;
    private Vector3 namePos;
    # region BaseMethod

    public RankLevelListItem() : base() { }

    public RankLevelListItem(GameObject obj) : base(obj) { }

    protected override void OnConfig()
    {
        base.OnConfig();
        UISprite headIcon = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
        UITexture headImage = GetChild("headIconBox/headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(headIcon, headImage);
        headIconBox.canClick = false;
        this.nameLb = GetChild("nameLb").GetComponent<UILabel>();
        this.sortLb = GetChild("sortLb").GetComponent<UILabel>();
        this.remarkLb = GetChild("remarkLb").GetComponent<UILabel>();
        this.sexIcon = GetChild("sexIcon").GetComponent<UISprite>();
        this.levelInfoBox = new LevelInfoBox(GetChild("levelIcon"), "tableBox/0Label", "tableBox/itemList");
        // Saved so SetRemark always offsets from the original spot, even when rows are refilled.
        this.namePos = this.nameLb.transform.localPosition;
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        this.headIconBox.Dispose();
        this.levelInfoBox.Dispose();
        this.headIconBox = null;
        this.nameLb = null;
        this.sortLb = null;
        this.remarkLb = null;
        this.sexIcon = null;
        this.levelInfoBox = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        // Other data types leave the row as it was.
        if (data is RankLevelVo)
        {
            RankLevelVo rankLevelVo = data as RankLevelVo;
            headIconBox.SetHeadId(rankLevelVo.uid, rankLevelVo.headIcon, rankLevelVo.headImage);
            // A sex value of 1 selects the first sprite name; any other value selects the second.
            this.sexIcon.spriteName = rankLevelVo.sex == 1 ? "g-nan" : "g-nv";
            this.sortLb.text = rankLevelVo.rank.ToString();
            this.nameLb.text = rankLevelVo.userName;
            levelInfoBox.SetTotalStar(rankLevelVo.star);
            UserInfoVo userInfoVo = UserInfoVo.GetData(rankLevelVo.uid);
            // The remark comes from the UserInfoVo looked up by uid, not from the ranking row.
            this.SetRemark(userInfoVo.remark);


        }
    }

    protected void SetRemark(string value)
    {
        // Example: namePos.y 10 becomes 15 when a remark is shown and stays 10 when it is empty,
        // which also clears the remark label.
        Vector3 tempPos = Vector3.zero;
        if (string.IsNullOrEmpty(value))
        {
            this.remarkLb.text = string.Empty;
        }
        else
        {
            this.remarkLb.text = string.Format("({0})", value);
            tempPos.y =5;
        }
        this.nameLb.transform.localPosition = namePos + tempPos;
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            // The click handler exists only while the row is active and is removed on
            // deactivation.
            UIEventListener.Get(this.gameObject).onClick = OnClick;
        }
        else
        {
            UIEventListener.Get(this.gameObject).onClick = null;
        }
    }

    #endregion
    #region EventFunction

    /// <summary>
    /// Sends the level-list analytics event, closes the rank panel, then opens the personal center
    /// with the row's uid.
    /// </summary>
    private void OnClick(GameObject go)
    {
        /// <summary>
        /// ranklist_01_01    段位周榜 切换用户
        /// </summary>
        Umeng.Analytics.Event("ranklist_01_01");
        UIManager.Instance.CloseUI(GamePanelResName.RankPanel);
        RankBaseVo rankVo = data as RankBaseVo;
        UIManager.Instance.ShowUI(GamePanelResName.PersonalCenterPanel, rankVo.uid);
    }

    #endregion
}
