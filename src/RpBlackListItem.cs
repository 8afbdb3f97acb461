/*
 * Renders one blacklist row from a JsonData record. SetData reads uid, head, head_image, sex,
 * username and time, and fills the head icon, sex sprite, name, block date and the remark from the
 * cached UserInfoVo. The remove button sends a blacklist delete request, and on success the row
 * fires "update_black_list" through EventManager. Clicking the row opens the user info popup for
 * this uid.
 */
using LitJson;
using System;
using UnityEngine;

/**
 * 黑名单列表子项
 */
public class RpBlackListItem : UIBaseItem
{
    private string uid;

    public RpBlackListItem() { }

    public RpBlackListItem(GameObject obj)
        : base(obj) { }

    private HeadIconBox headIconBox;
    private UILabel nameLb;
    private UILabel stateLb;
    private UILabel remarkLb;
    private UISprite sexIcon;
    private GameObject removeBtn;
    private GameObject bouthBtn;
    private Vector3 namePos;

    protected override void OnConfig()
    {
        base.OnConfig();
        UISprite sprite = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
        UITexture texture = GetChild("headIconBox/headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(sprite, texture);

        nameLb = GetChild("nameLb").GetComponent<UILabel>();
        stateLb = GetChild("stateLb").GetComponent<UILabel>();
        remarkLb = GetChild("remarkLb").GetComponent<UILabel>();
        sexIcon = GetChild("sexIcon").GetComponent<UISprite>();
        // The remove action is bound to the child named "followBtn".
        removeBtn = GetChild("followBtn");

        bouthBtn = GetChild("bouthBtn");
        // This button is always hidden in blacklist rows.
        bouthBtn.SetActive(false);

        // The original name position is saved so SetRemark offsets from it each time instead of
        // adding offsets up.
        namePos = nameLb.transform.localPosition;
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        headIconBox.Dispose();

        headIconBox = null;
        nameLb = null;
        stateLb = null;
        sexIcon = null;
        removeBtn = null;
        bouthBtn = null;
    }
    public static string FormatTime(int time)
    {
        // time is seconds after MathUtil.date1970; 86400 gives the day after it, formatted as a
        // short date.
        DateTime dt = MathUtil.date1970.AddSeconds(time);
        return string.Format("屏蔽于 {0}", dt.ToShortDateString());
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        // Data that is not JsonData leaves the previous contents untouched.
        if (data is JsonData)
        {
            JsonData json = data as JsonData;

            this.uid = json["uid"].ToString();
            int head = int.Parse(json["head"].ToString());
            int headImage = int.Parse(json["head_image"].ToString());
            this.headIconBox.SetHeadId(this.uid, head, headImage);

            int sex = int.Parse(json["sex"].ToString());
            // Sex 1 uses the "g-nan" sprite; any other value uses "g-nv".
            sexIcon.spriteName = sex == 1 ? "g-nan" : "g-nv";

            nameLb.text = json["username"].ToString();
            stateLb.text = FormatTime(int.Parse(json["time"].ToString()));

            UserInfoVo vo = UserInfoVo.GetData(uid);
            SetRemark(vo.remark);
        }
    }
    protected void SetRemark(string value)
    {
        // A non-empty remark such as "Tom" shows as "(Tom)" and lifts the name 5 units; an empty
        // remark clears the label and restores the saved position.
        Vector3 v = Vector3.zero;
        if (string.IsNullOrEmpty(value))
        {
            remarkLb.text = string.Empty;
        }
        else
        {
            remarkLb.text = string.Format("({0})", value);
            v.y = 5;
        }
        nameLb.transform.localPosition = namePos + v;
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            UIEventListener.Get(removeBtn).onClick = OnREmoveBtnClick;

            // The whole row's own GameObject acts as the click target for opening the user info.
            UIEventListener.Get(gameObject).onClick = OnItemClick;
        }
        else
        {
            UIEventListener.Get(removeBtn).onClick = null;
            UIEventListener.Get(gameObject).onClick = null;
        }
    }

    private void OnREmoveBtnClick(GameObject go)
    {

        NetworkUpdater.Instance.HttpReqGetBlackListDel(OnRelationResult, uid);
    }

    private void OnRelationResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        // The row does not update itself; the fired event is the only effect of a successful
        // removal.
        if (result == 1)
        {
            Singleton<EventManager>.Instance.FireEvent("update_black_list", null);
        }
    }

    void OnItemClick(GameObject go)
    {
        Umeng.Analytics.Event("relation_05_01");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UserInfoPopPanel, this.uid);
    }
}
