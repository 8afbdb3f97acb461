/*
 * Popup for uploading a picture. While it is shown, the close button and the Block object close
 * it, and the search button only reports that the feature is not available.
 */
using UnityEngine;

// 上传图片
public class UploadPicturePopPanel : Mediator
{
    private GameObject blockBtn;
    private GameObject closeBtn;
    private GameObject searchBtn;

    public UploadPicturePopPanel()
    {
    }

    public override void Init()
    {
        showMode = UIShowMode.destroy;
        blockBtn = GetChild("Block");
        closeBtn = GetChild("frame/closeBtn");
        searchBtn = GetChild("frame/searchBtn");
    }

    protected override void OnShow()
    {
        base.OnShow();
        UIEventListener.Get(closeBtn, true).onClick = this.OnCloseBtnClick;
        UIEventListener.Get(blockBtn, true).onClick = this.OnCloseBtnClick;
        UIEventListener.Get(searchBtn, true).onClick = this.OnSearchBtnClick;
    }


    protected override void OnHide()
    {
        base.OnHide();
        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(blockBtn, true).onClick = null;
        UIEventListener.Get(searchBtn, true).onClick = null;
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        closeBtn = null;
        searchBtn = null;
    }

    private void OnSearchBtnClick(GameObject go)
    {
        // No upload happens here; the toast is the only effect of the search button.
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
    }
}
