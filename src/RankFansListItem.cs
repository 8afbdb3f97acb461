/*
 * Displays one row of a fans-style ranking list and opens the clicked user's personal center.
 * OnConfig caches the row's child widgets and the name label's starting position, SetData fills
 * them from a RankFansVo, and OnActive attaches the click handler only while the row is active.
 * Subclasses reuse the whole layout and override only OnClick to send a different analytics event.
 */
using UnityEngine;

public class RankFansListItem : UIBaseItem
{
    private HeadIconBox headIconBox;
    private UILabel sortLb;
    private UILabel nameLb;
    private UILabel valueLb;
    private UILabel totalLb;
    private UILabel remarkLb;
    private UISprite sexIcon;
    private Vector3 namePos;
    private Vector3 sexPos;
    public RankFansListItem() : base() { }

    public RankFansListItem(GameObject obj) : base(obj) { }

    #region BaseMethod

    protected override void OnConfig()
    {
        base.OnConfig();
        UISprite headIcon = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
        UITexture headImage = GetChild("headIconBox/headImage").GetComponent<UITexture>();
        this.headIconBox = new HeadIconBox(headIcon, headImage);
        this.headIconBox.canClick = false;
        this.sexIcon = GetChild("sexIcon").GetComponent<UISprite>();
        this.sortLb = GetChild("sortLb").GetComponent<UILabel>();
        this.nameLb = GetChild("nameLb").GetComponent<UILabel>();
        this.valueLb = GetChild("valueLb").GetComponent<UILabel>();
        this.totalLb = GetChild("totalLb").GetComponent<UILabel>();
        this.remarkLb = GetChild("remarkLb").GetComponent<UILabel>();
        // Cached once so SetRemark offsets from the original position instead of stacking offsets
        // when rows are refilled.
        this.namePos = nameLb.transform.localPosition;
        this.sexPos = sexIcon.transform.localPosition;
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        headIconBox.Dispose();
        headIconBox = null;
        this.sortLb = null;
        this.nameLb = null;
        this.valueLb = null;
        this.totalLb = null;
        this.remarkLb = null;
        this.sexIcon = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        // Data of any other type leaves the row's widgets unchanged.
        if (data is RankFansVo)
        {
            RankFansVo temp = data as RankFansVo;
            headIconBox.SetHeadId(temp.uid, temp.headIcon, temp.headImage);
            this.sexIcon.spriteName = temp.sex == 1 ? "g-nan" : "g-nv";
            this.sortLb.text = temp.rank.ToString();
            this.nameLb.text = temp.userName;
            // The page sets type to its tab index, so on tab 2 the value column is left blank and
            // only the total is shown.
            if (temp.type == 2)
            {
                this.valueLb.text = string.Empty;
            }
            else
            {
                this.valueLb.text = temp.value.ToString();
            }
            this.totalLb.text = temp.total.ToString();
            UserInfoVo userInfoVo = UserInfoVo.GetData(temp.uid);
            this.SetRemark(userInfoVo.remark);
        }
    }

    protected void SetRemark(string value)
    {
        // Example: with namePos.y at 10, a non-empty remark puts the name at y 15, and an empty
        // one puts it back at y 10.
        Vector3 tempPos = Vector3.zero;
        if (string.IsNullOrEmpty(value))
        {
            this.remarkLb.text = string.Empty;
        }
        else
        {
            this.remarkLb.text = string.Format("({0})", value);
            tempPos.y = 5;
        }
        this.nameLb.transform.localPosition = namePos + tempPos;
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        // The handler is removed when the row is deactivated, so hidden rows do not react to
        // clicks.
        if (value)
        {
            UIEventListener.Get(this.gameObject).onClick = OnClick;
        }
        else
        {
            UIEventListener.Get(this.gameObject).onClick = null;
        }
    }

    /// <summary>
    /// Virtual so subclasses can send their own analytics event; the rank panel is closed before
    /// the personal center opens with the row's uid.
    /// </summary>
    protected virtual void OnClick(GameObject go)
    {
        /// <summary>
        /// ranklist_04_01    人气周榜 切换用户
        /// </summary>
        Umeng.Analytics.Event("ranklist_04_01");
        UIManager.Instance.CloseUI(GamePanelResName.RankPanel);
        RankBaseVo rankVo = data as RankBaseVo;
        UIManager.Instance.ShowUI(GamePanelResName.PersonalCenterPanel, rankVo.uid);

    }

    #endregion
}
