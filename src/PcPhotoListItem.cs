using UnityEngine;

/// <summary>
/// 相册列表的一格：有照片时显示照片，没有数据（null）时是“上传”格。点击时发出 onPhotoListItemClick，sender 是 PhotoInfoVo 或 null。
/// </summary>
public class PcPhotoListItem : UIBaseItem
{
    private GameObject addIcon;
    private UITexture picture;
    private HttpLoader loader;

    public PcPhotoListItem()
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        addIcon = GetChild("addIcon");
        picture = GetChild("picture").GetComponent<UITexture>();
        UIEventListener.Get(gameObject, true).onClick = OnItemClick;
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        // A pending load is cancelled so its callback does not reach this disposed cell.
        if (loader != null && loader.isLoading)
        {
            loader.Cancel(loader.urlRequest, OnImageLoaded);
        }
        loader = null;
        addIcon = null;
        picture = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        PhotoInfoVo vo = data as PhotoInfoVo;
        addIcon.SetActive(vo == null);
        picture.gameObject.SetActive(vo != null);
        if (vo != null)
        {
            loader = HttpLoader.New(false);
            loader.Request(vo.GetSmallUrl(), OnImageLoaded);
        }
    }

    private void OnImageLoaded(WWW www)
    {
        // picture is null after disposal. A failed load leaves whatever texture is already shown.
        if (picture != null && www.error == null)
        {
            picture.mainTexture = www.texture;
        }
    }

    private void OnItemClick(GameObject go)
    {
        // The sender is data: a PhotoInfoVo, or null for the upload cell.
        Singleton<EventManager>.Instance.FireEvent("onPhotoListItemClick", data);
    }
}
