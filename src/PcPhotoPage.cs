/*
 * Photo wall for the local user or for another user. onShow chooses the own or others' view and
 * requests the picture list. OnHttpListResult builds the PhotoInfoVo list; on one's own wall a
 * null entry is appended as an upload slot while under the photo limit. Grid items raise
 * "onPhotoListItemClick": a PhotoInfoVo opens that photo, and anything else opens the upload
 * panel. ShowPhoto sets currVo, which the delete, more, report and like handlers all act on.
 * Server replies to those actions update dataList and currVo in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

public class PcPhotoPage : UIBaseItem
{
    protected string currUid;

    protected UITexture picture;
    protected HttpLoader loader;
    /// <summary>
    /// Index 0 is the own-wall view and index 1 is the view of another user's wall.
    /// </summary>
    protected EasyToggle userView;
    protected UIGridItemList<PcPhotoListItem> imageList;

    protected GameObject likeView;
    protected UILabel currPageLb;
    protected UILabel totalPageLb;
    protected UILabel likeCountLb;
    protected UILabel viewCountLb;

    protected UILabel reasonLb;
    /// <summary>
    /// The child order matches vo.status as ShowPhoto uses it: 0 not passed, 1 passed, 2 under
    /// review.
    /// </summary>
    protected EasyToggle auditingToggle;
    protected UIButton deleteBtn;
    protected UIButton moreBtn;

    protected UIButton reportBtn;
    protected UILabel reportBtnLb;
    protected GameObject likeBtn;
    protected UILabel likeBtnLb;
    protected UIPopMenuBase popMenu;

    protected GameObject otherTip;

    /// <summary>
    /// On one's own wall this list may end with a null upload slot.
    /// </summary>
    protected List<PhotoInfoVo> dataList;
    protected PhotoInfoVo currVo;
    /// <summary>
    /// Photo limit from picture_max; it decides whether the null slot is added.
    /// </summary>
    protected int maxPhoto;

    public PcPhotoPage(GameObject go)
        : base(go)
    { }

    protected override void OnConfig()
    {
        base.OnConfig();

        GameObject frame = GetChild("frame");

        userView = new EasyToggle();
        userView.Add(GetChild(frame, "myView"));
        userView.Add(GetChild(frame, "othersView"));

        picture = GetChild(frame, "picture").GetComponent<UITexture>();
        currPageLb = GetChild(frame, "barBg/countLb").GetComponent<UILabel>();
        totalPageLb = GetChild(frame, "barBg/totalLb").GetComponent<UILabel>();
        imageList = new UIGridItemList<PcPhotoListItem>(GetChild(frame, "Scroll View/imageList"));

        likeView = GetChild(frame, "stateBox");
        likeCountLb = GetChild(frame, "stateBox/likeBtn/Label").GetComponent<UILabel>();
        viewCountLb = GetChild(frame, "stateBox/viewIcon/Label").GetComponent<UILabel>();

        reasonLb = GetChild(frame, "myView/reasonLb").GetComponent<UILabel>();
        auditingToggle = new EasyToggle();
        auditingToggle.Add(GetChild(frame, "myView/stateBox/unpass"));
        auditingToggle.Add(GetChild(frame, "myView/stateBox/passed"));
        auditingToggle.Add(GetChild(frame, "myView/stateBox/auditing"));
        deleteBtn = GetChild(frame, "myView/deleteBtn").GetComponent<UIButton>();
        moreBtn = GetChild(frame, "othersView/moreBtn").GetComponent<UIButton>();

        reportBtn = GetChild(frame, "othersView/menuListBox/Grid/button (1)").GetComponent<UIButton>();
        likeBtn = GetChild(frame, "othersView/menuListBox/Grid/button (2)");
        likeBtnLb = GetChild(likeBtn, "Label").GetComponent<UILabel>();
        reportBtnLb = GetChild(reportBtn.gameObject, "Label").GetComponent<UILabel>();
        popMenu = new UIPopMenuBase(GetChild(frame, "othersView/menuListBox"));
        otherTip = GetChild(frame, "othersView/tipLb");
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        userView.Dispose();
        imageList.Dispose();
        popMenu.Dispose();
        auditingToggle.Dispose();

        loader = null;
        userView = null;
        picture = null;
        currPageLb = null;
        totalPageLb = null;
        imageList = null;
        likeView = null;
        likeCountLb = null;
        viewCountLb = null;

        reasonLb = null;
        auditingToggle = null;
        deleteBtn = null;
        moreBtn = null;

        reportBtn = null;
        reportBtnLb = null;
        likeBtn = null;
        likeBtnLb = null;
        popMenu = null;

        otherTip = null;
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

    private void addEvents()
    {
        // The buttons hook into UIButton.onClick, while likeBtn is a plain GameObject and uses
        // UIEventListener.
        EventDelegate.Add(deleteBtn.onClick, OnDeleteBtnClick);
        EventDelegate.Add(moreBtn.onClick, OnMoreBtnClick);
        EventDelegate.Add(reportBtn.onClick, OnReportBtnClick);
        UIEventListener.Get(likeBtn, true).onClick = OnLikeBtnClick;

        Singleton<EventManager>.Instance.AddEventListener("onPhotoListItemClick", OnListItemClick);
    }

    private void removeEvents()
    {
        EventDelegate.Remove(deleteBtn.onClick, OnDeleteBtnClick);
        EventDelegate.Remove(moreBtn.onClick, OnMoreBtnClick);
        EventDelegate.Remove(reportBtn.onClick, OnReportBtnClick);
        UIEventListener.Get(likeBtn, true).onClick = null;

        Singleton<EventManager>.Instance.RemoveEventListener("onPhotoListItemClick", OnListItemClick);
    }

    private void onShow()
    {
        // The grid stays hidden until a successful list response arrives.
        imageList.SetActive(false);
        
        currUid = LocalDataMgr.UID;
        if (data != null)
        {
            currUid = data.ToString();
        }

        bool isMe = (currUid == LocalDataMgr.UID);
        userView.selectedIndex = isMe ? 0 : 1;

        likeCountLb.text = "0";
        viewCountLb.text = "0";
        if (isMe)
        {
            reasonLb.text = string.Empty;
            // On one's own wall the like and view counters stay hidden until ShowPhoto selects a
            // passed photo.
            likeView.SetActive(false);
        }
        else
        {
            likeView.SetActive(true);
        }

        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        NetworkUpdater.Instance.HttpReqGetPictureListStatus(new HttpCallBack(OnHttpListResult), currUid);
    }

    private void onHide()
    { }

    private void OnDeleteBtnClick()
    {
        // The delete request sends pictureIndex, and OnDelResult matches the echoed "index"
        // against it.
        if (currVo != null)
        {
            NetworkUpdater.Instance.HttpReqPictureDel(new HttpCallBack(OnDelResult), currVo.pictureIndex);
        }
    }

    private void OnMoreBtnClick()
    {
        popMenu.SetActive(true);
        // moreBtn is disabled while currVo is null, which this handler relies on. A negative
        // reportStatus means it has not been fetched yet; otherwise the button is disabled only
        // when the status is 1.
        if (currVo.reportStatus < 0)
        {
            NetworkUpdater.Instance.HttpReqPictureReportStatus(new HttpCallBack(OnReportResult), currVo.pictureId);
        }
        else
        {
            reportBtn.isEnabled = currVo.reportStatus == 1 ? false : true;
        }
        // The label shows "like" when likeStatus is 0, otherwise "unlike".
        likeBtnLb.text = currVo.likeStatus == 0 ? "点赞" : "取消点赞";
    }

    private void OnReportBtnClick()
    {
        if (currVo != null)
        {
            // The current photo is passed as the report panel's argument.
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MessageReportPopPanel, currVo);
        }
        popMenu.SetActive(false);
    }

    private void OnLikeBtnClick(GameObject go)
    {
        if (currVo != null)
        {
            if (currVo.likeStatus == 0)
            {
                NetworkUpdater.Instance.HttpReqPictureLike(new HttpCallBack(OnLikeResult), currVo.pictureId);
            }
            else
            {
                NetworkUpdater.Instance.HttpReqPictureUnlike(new HttpCallBack(OnLikeResult), currVo.pictureId);
            }
        }

        popMenu.SetActive(false);
    }

    private void OnListItemClick(object sender, EventArgs args)
    {
        Debug.Log(sender);
        if (sender is PhotoInfoVo)
        {
            ShowPhoto((PhotoInfoVo)sender);
        }
        else
        {
			Umeng.Analytics.Event("personalcenter_02_01");
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UploadPicturePopPanel, null);
        }
    }

    private void ShowPhoto(PhotoInfoVo vo)
    {
        currVo = vo;
        // With no photo, both buttons are disabled, no audit state is selected, the counter reads
        // 1/1 and the tip is shown.
        if (currVo == null)
        {
            deleteBtn.isEnabled = false;
            moreBtn.isEnabled = false;
            auditingToggle.selectedIndex = -1;
            currPageLb.text = "1";
            totalPageLb.text = "/1";
            reasonLb.text = string.Empty;
            otherTip.SetActive(true);
        }
        else
        {
            deleteBtn.isEnabled = true;
            moreBtn.isEnabled = true;
            currPageLb.text = vo.index.ToString();
            // The total leaves out a trailing null upload slot. For example, 3 photos plus the
            // slot gives Count 4 and shows "/3".
            totalPageLb.text = "/" + (dataList[dataList.Count - 1] == null ? dataList.Count - 1 : dataList.Count).ToString();
            // A new loader is made for each shown photo. Older requests may still complete, and
            // OnImageLoaded drops them by URL.
            loader = HttpLoader.New(false);
            loader.Request(vo.GetUrl(), OnImageLoaded);
            if (vo.isMyself)
            {
                // The status doubles as the auditing toggle index. Status 0 shows the review rules
                // text, and the like counters appear only when the status is 1.
                auditingToggle.selectedIndex = vo.status;
                if (vo.status == 0)
                {
                    reasonLb.text = "[E5374F]\uF06C上传风景、卡通、明星、动物、衣冠不整的不雅图片、含反动、恐怖、色情等不良元素的图片无法通过审核[-]";
                }
                else
                {
                    reasonLb.text = string.Empty;
                }
                likeView.SetActive(vo.status == 1);
            }
            likeCountLb.text = vo.likeNum.ToString();
            viewCountLb.text = vo.lookNum.ToString();

            // The view is reported to the server; OnLookResult does nothing with the reply.
            NetworkUpdater.Instance.HttpReqPictureLook(new HttpCallBack(OnLookResult), currVo.pictureId);
        }
    }

    private void OnImageLoaded(WWW www)
    {
        // Only the image for the photo currently shown is applied, so a late response for an
        // earlier photo is dropped.
        if (www.url == currVo.GetUrl())
        {
            picture.mainTexture = www.texture;
        }
    }

    private void OnHttpListResult(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            if (!imageList.isActived)
            {
                imageList.SetActive(true);
            }
            maxPhoto = int.Parse(json["picture_max"].ToString());
            string userName = json["username"].ToString();
            JsonData pictureList = json["list"];
            bool isMyself = (currUid == LocalDataMgr.UID);

            // The same list instance is reused and refilled on each load.
            if (dataList == null)
            {
                dataList = new List<PhotoInfoVo>();
            }
            else
            {
                dataList.Clear();
            }

            for (int i = 0; i < pictureList.Count; i++)
            {
                PhotoInfoVo tmp = new PhotoInfoVo();
                tmp.isMyself = isMyself;
                tmp.uid = currUid;
                tmp.userName = userName;
                // 1-based position that ShowPhoto shows in the page counter.
                tmp.index = i + 1;

                tmp.ParseJson(pictureList[i]);

                dataList.Add(tmp);
            }

            if (isMyself)
            {
                if (dataList.Count <= 0)
                {
                    reasonLb.text = "空荡荡的照片板，好像少了点什么呢";
                }
                else
                {
                    reasonLb.text = string.Empty;
                }

                // The upload slot is added only on one's own wall and only below the limit. For
                // example, with a limit of 6 and 4 photos, the list has 5 entries.
                if (maxPhoto > dataList.Count)
                {
                    dataList.Add(null);
                }
            }
            imageList.SetDataList(dataList);

            // An empty own wall under the limit holds just the null slot, so dataList[0] is null
            // and ShowPhoto(null) runs.
            if (dataList.Count > 0)
            {
                ShowPhoto(dataList[0]);
            }
            else
            {
                ShowPhoto(null);
            }
        }
    }

    private void OnDelResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            int index = int.Parse(json["index"].ToString());

            // The first entry whose pictureIndex equals the server's index is removed.
            for (int i = 0; i < dataList.Count; i++)
            {
                PhotoInfoVo vo = dataList[i];
                if (vo.pictureIndex == index)
                {
                    dataList.RemoveAt(i);
                    break;
                }
            }
            // The slot is re-added when a delete drops the list below the limit. For example, 6 of
            // 6 photos with no slot becomes 5 photos plus the slot.
            if (maxPhoto > dataList.Count && !dataList.Contains(null))
            {
                dataList.Add(null);
            }
            imageList.SetDataList(dataList);
            // The view changes only when the deleted photo was the one on screen; it then falls
            // back to the first entry.
            if (currVo.pictureIndex == index)
            {
                if (dataList.Count > 0)
                {
                    ShowPhoto(dataList[0]);
                }
                else
                {
                    ShowPhoto(null);
                }
            }

            Singleton<PopMessageItemMgr>.Instance.ShowMsg("照片删除成功!", PopType.Common);
        }
    }

    private void OnLookResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        { }
    }

    private void OnLikeResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // The server's like_status replaces the local value, and the label is set to match.
            currVo.likeStatus = int.Parse(json["like_status"].ToString());
            likeBtnLb.text = currVo.likeStatus == 0 ? "点赞" : "取消点赞";
        }
    }

    private void OnReportResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            currVo.reportStatus = int.Parse(json["status"].ToString());
            // Status 1 means already reported: the label shows "reported" and the button is
            // disabled.
            reportBtnLb.text = currVo.reportStatus == 1 ? "已举报" : "举报";
            reportBtn.isEnabled = currVo.reportStatus == 1 ? false : true;
        }
    }
}
