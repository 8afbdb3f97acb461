using System;
using LitJson;
using UnityEngine;

/// <summary>
/// 留言板的一条留言：头像、名字、时间、内容，可以点赞、删除自己的留言和举报。
/// </summary>
class PcMessageOneItem : PcMessageBaseItem
{
    private HeadIconBox headIconBox;
    private UILabel nameLb;
    private UILabel timeLb;
    private UILabel contentLb;
    private GameObject likeBtn;
    private UILabel likeLb;
    private GameObject deleteBtn;
    private GameObject reportBtn;

    public PcMessageOneItem(GameObject obj) : base(obj)
    {
    }

    /// <summary>
    /// time 是从 MathUtil.date1970 起的秒数。
    /// </summary>
    public static string FormatTime(int time)
    {
        // The seconds are added to date1970 with no time zone change. For example, 3600 gives the
        // hour after it, and the format drops seconds.
        DateTime dt = MathUtil.date1970.AddSeconds(time);
        return dt.ToString("yyyy-MM-dd HH:mm");
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        headIconBox = new HeadIconBox(GetChild("headIconBox/headIcon").GetComponent<UISprite>(), GetChild("headIconBox/headImage").GetComponent<UITexture>());
        nameLb = GetChild("nameLb").GetComponent<UILabel>();
        timeLb = GetChild("timeLb").GetComponent<UILabel>();
        contentLb = GetChild("contentLb").GetComponent<UILabel>();
        likeBtn = GetChild("likeBtn");
        likeLb = GetChild("likeBtn/Label").GetComponent<UILabel>();
        deleteBtn = GetChild("deleteBtn");
        reportBtn = GetChild("reportBtn");
        // The handlers read data at click time, so they act on whatever SetData set last.
        UIEventListener.Get(likeBtn, true).onClick = OnLikeBtnClick;
        UIEventListener.Get(deleteBtn, true).onClick = OnDeleteBtnClick;
        UIEventListener.Get(reportBtn, true).onClick = OnReportBtnClick;
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        headIconBox.Dispose();
        headIconBox = null;
        nameLb = null;
        timeLb = null;
        contentLb = null;
        likeBtn = null;
        likeLb = null;
        deleteBtn = null;
        reportBtn = null;
    }

    /// <summary>
    /// data 是 MessageBoardVo。
    /// </summary>
    public override void SetData(object data)
    {
        base.SetData(data);
        // Any other data type leaves vo null, and the next line throws.
        MessageBoardVo vo = data as MessageBoardVo;
        JsonData json = vo.json;
        headIconBox.SetHeadId(vo.uid, int.Parse(json["head"].ToString()), int.Parse(json["head_image"].ToString()));
        nameLb.text = vo.userName;
        timeLb.text = FormatTime(int.Parse(json["time"].ToString()));
        contentLb.text = json["content"].ToString();
        likeLb.text = json["like_num"].ToString();
        // Only the message's author gets a delete button.
        deleteBtn.SetActive(vo.uid == LocalDataMgr.UID);
    }

    private void OnLikeBtnClick(GameObject go)
    {
        MessageBoardVo vo = data as MessageBoardVo;
        // like_status 0 means not liked yet, and any other value sends an unlike.
        if (int.Parse(vo.json["like_status"].ToString()) == 0)
        {
            NetworkUpdater.Instance.HttpReqMessageLike(OnLikeResult, vo.msgId);
        }
        else
        {
            NetworkUpdater.Instance.HttpReqMessageUnlike(OnLikeResult, vo.msgId);
        }
    }

    private void OnLikeResult(JsonData json)
    {
        // The reply can arrive after the row is disposed, and then nothing is touched.
        if (int.Parse(json["result"].ToString()) == 1 && gameObject != null)
        {
            MessageBoardVo vo = data as MessageBoardVo;
            // The reply values are stored in vo.json, so the next click chooses like or unlike
            // from the new status.
            vo.json["like_num"] = json["like_num"];
            vo.json["like_status"] = json["like_status"];
            likeLb.text = json["like_num"].ToString();
        }
    }

    private void OnDeleteBtnClick(GameObject go)
    {
        NetworkUpdater.Instance.HttpReqMessageDel(OnDeleteResult, (data as MessageBoardVo).msgId);
    }

    private void OnDeleteResult(JsonData json)
    {
        if (int.Parse(json["result"].ToString()) == 1)
        {
            // The row does not remove itself. The page listening for onMessageDeleted disposes it.
            MessageBoardVo vo = data as MessageBoardVo;
            vo.isDeleted = true;
            Singleton<EventManager>.Instance.FireEvent("onMessageDeleted", vo);
        }
    }

    /// <summary>
    /// 举报状态未知时先查询；已举报过的不能再举报。
    /// </summary>
    private void OnReportBtnClick(GameObject go)
    {
        MessageBoardVo vo = data as MessageBoardVo;
        // A negative reportStatus means not yet known. Once fetched, it stays on the vo, so later
        // clicks skip the query.
        if (vo.reportStatus < 0)
        {
            NetworkUpdater.Instance.HttpReqGetMessageReportStatus(OnReportStatusResult, vo.msgId);
        }
        else
        {
            ShowReport();
        }
    }

    private void OnReportStatusResult(JsonData json)
    {
        if (int.Parse(json["result"].ToString()) == 1)
        {
            (data as MessageBoardVo).reportStatus = int.Parse(json["status"].ToString());
            ShowReport();
        }
    }

    private void ShowReport()
    {
        MessageBoardVo vo = data as MessageBoardVo;
        // Status 1 means this player has already reported the message.
        if (vo.reportStatus == 1)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("已经举报过了!", PopType.Warning);
        }
        else
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MessageReportPopPanel, vo);
        }
    }
}
