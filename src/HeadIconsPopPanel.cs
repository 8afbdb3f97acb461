/*
 * Pop-up for choosing the player's head, with a grid of numbered built-in icons and a grid of
 * images. Items report a selection through the global events selected_head_icon and
 * selected_head_image. Those events become HTTP change requests, and each response updates
 * LocalDataMgr and the cached UserInfoVo before UpdateSelectedState redraws the highlight. Button
 * handlers and event listeners are attached in OnShow and detached in OnHide, so the panel only
 * reacts while it is visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeadIconsPopPanel : Mediator
{
    GameObject blockBtn;
    GameObject closeBtn;
    UIGridItemList<PcHeadIconListItem> iconList;
    UIGridItemList<PcHeadImageListItem> imageList;

    public override void Init()
    {
        blockBtn = GetChild("Block");
        closeBtn = GetChild("frame/closeBtn");
        iconList = new UIGridItemList<PcHeadIconListItem>(GetChild("frame/iconList"));
        imageList = new UIGridItemList<PcHeadImageListItem>(GetChild("frame/imageList"));
        GameObject obj = GetChild("frame/imageLb");
        obj.SetActive(false);
    }

    protected override void OnShow()
    {
        base.OnShow();
        UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
        Singleton<EventManager>.Instance.AddEventListener("selected_head_icon", OnIconItemClick);
        Singleton<EventManager>.Instance.AddEventListener("selected_head_image", OnIconImageClick);
        // The image grid is hidden each time the panel opens, so UpdateSelectedState skips it
        // until something activates it.
        imageList.SetActive(false);
        UpdateSelectedState();
    }

    protected override void OnHide()
    {
        base.OnHide();
        UIEventListener.Get(blockBtn, true).onClick = null;
        UIEventListener.Get(closeBtn, true).onClick = null;
        Singleton<EventManager>.Instance.RemoveEventListener("selected_head_icon", OnIconItemClick);
        Singleton<EventManager>.Instance.RemoveEventListener("selected_head_image", OnIconImageClick);
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        iconList.Dispose();
        imageList.Dispose();
        blockBtn = null;
        closeBtn = null;
        iconList = null;
        imageList = null;
    }

    void UpdateSelectedState()
    {
        for (int i = 0; i < iconList.Count; i++)
        {
            // Icon ids start at 1 by grid position, so index 0 holds head id 1. Only the item
            // whose id equals LocalDataMgr.Touxiang is marked.
            int headId = i + 1;
            PcHeadIconListItem item = iconList.GetItemAt(i);
            item.SetData(headId);
            item.selectedIcon.SetActive(headId == LocalDataMgr.Touxiang);
        }
        if (imageList.isActived)
        {
            for (int i = 0; i < imageList.Count; i++)
            {
                // Items with no data, such as the trailing null entry added by OnImageListResult,
                // keep location 0. They are therefore marked when HeadImage is 0, meaning no head
                // image is set.
                int location = 0;
                PcHeadImageListItem item = imageList.GetItemAt(i);
                if (item.data != null)
                {
                    LitJson.JsonData obj = (LitJson.JsonData)item.data;
                    location = int.Parse(obj["location"].ToString());
                }
                item.selectedIcon.SetActive(location == LocalDataMgr.HeadImage);
            }
        }
    }

    void OnIconItemClick(object render, System.EventArgs args)
    {
        // The event's sender carries the chosen head id as a boxed int.
        NetworkUpdater.Instance.HttpReqChangeHeadIcon(OnChangeHeadIconResult, (int)render);
    }

    void OnIconImageClick(object render, System.EventArgs args)
    {
        int location = (int)render;
        // Choosing the image already in use sends 0, which turns the head image off. Any other
        // choice sends its location.
        if (LocalDataMgr.HeadImage == location)
        {
            NetworkUpdater.Instance.HttpReqChangeHeadImage(OnChangeHeadImageResult, 0);
        }
        else
        {
            NetworkUpdater.Instance.HttpReqChangeHeadImage(OnChangeHeadImageResult, location);
        }
    }

    void OnImageListResult(LitJson.JsonData json)
    {
        // Only result 1 fills the grid; any other result leaves it as it was.
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            LitJson.JsonData data = json["list"];
            List<object> imageDatas = new List<object>();
            for (int i = 0; i < data.Count; i++)
            {
                imageDatas.Add(data[i]);
            }
            // A null entry is appended after the server's items, and UpdateSelectedState treats it
            // as location 0. For example, a list of 2 images yields 3 grid items.
            imageDatas.Add(null);
            imageList.SetDataList(imageDatas);
        }
    }

    void OnChangeHeadIconResult(LitJson.JsonData json)
    {
        int headIcon = int.Parse(json["head"].ToString());
        // A non-positive id, or one equal to the current icon, is ignored, so nothing is redrawn
        // when nothing changed.
        if (headIcon > 0 && headIcon != LocalDataMgr.Touxiang)
        {
            LocalDataMgr.Touxiang = headIcon;
            UserInfoVo userInfo = UserInfoVo.GetData(LocalDataMgr.UID);
            userInfo.headIcon = headIcon;
            UpdateSelectedState();
        }
    }

    void OnChangeHeadImageResult(LitJson.JsonData json)
    {
        int location = int.Parse(json["head_image"].ToString());
        // Unlike the icon handler, this one accepts 0, the value that clears the head image.
        if (location != LocalDataMgr.HeadImage)
        {
            LocalDataMgr.HeadImage = location;
            UserInfoVo userInfo = UserInfoVo.GetData(LocalDataMgr.UID);
            userInfo.headIcon = location;
            UpdateSelectedState();
        }
    }
}
