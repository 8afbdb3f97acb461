/*
 * Wraps a sprite and a texture that together show a user's head. SetHeadId either downloads a
 * remote image into the texture through an HttpLoader, or shows a numbered built-in sprite that
 * opens the user info panel when clicked. Only one loader is kept at a time, and a new request or
 * Dispose cancels any download still in flight, so its callback cannot write into a released
 * texture. The canClick setter ties the clickable state to a BoxCollider on the sprite.
 */
using System;
using UnityEngine;

/// <summary>
/// 一个显示头像的组件
/// </summary>
public class HeadIconBox : IDisposable
{
    UISprite headIcon;
    UITexture headImage;
    HttpLoader loader;
    string uid;
    bool _canClick;

    public HeadIconBox(UISprite icon, UITexture image)
    {
        headIcon = icon;
        headImage = image;
        // This assignment runs the setter, so a sprite without a BoxCollider leaves the box
        // non-clickable from the start.
        canClick = true;
    }

    public bool canClick
    {
        get { return _canClick; }
        set
        {
            BoxCollider collider = null;
            if (headIcon != null)
                collider = headIcon.GetComponent<BoxCollider>();
            // Without a collider the stored flag is forced to false whatever value is given, so
            // click handlers are never wired later.
            if (collider == null)
            {
                _canClick = false;
            }
            else
            {
                _canClick = value;
                collider.enabled = value;
            }
        }
    }

    public void Dispose()
    {
        headIcon = null;
        headImage = null;
        if (loader != null && loader.isLoading)
        {
            loader.Cancel(loader.urlRequest, OnImageLoaded);
        }
        loader = null;
    }

    public void SetHeadId(string uid, int headId, int imageId = 0)
    {
        this.uid = uid;
        bool hasImage = imageId > 0;
        if (hasImage)
        {
            headImage.gameObject.SetActive(true);
            if (loader != null && loader.isLoading)
            {
                loader.Cancel(loader.urlRequest, OnImageLoaded);
            }
            string url = string.Format("http://car2.autoimg.cn/cardfs/product/g10/M02/9C/26/1024x0_1_q87_autohomecar__wKgH0VkVqSOANRIBAAKCXzhWWkA076.jpg", uid, imageId);
            loader = HttpLoader.New(false);
            loader.Request(url, OnImageLoaded);
            // In image mode the sprite's click handler is cleared, so clicking does not open the
            // user info panel.
            if (canClick) UIEventListener.Get(headIcon.gameObject, true).onClick = null;
        }
        else
        {
            headImage.gameObject.SetActive(false);
            if (headIcon != null)
            {
                headIcon.gameObject.SetActive(true);
                // Sprite names are built from the id, e.g. headId 3 gives y-touxiang3.
                headIcon.spriteName = "y-touxiang" + headId;
            }
            // A headId of 0 or less gets no new handler, and any handler set by an earlier call is
            // left in place.
            if (canClick && headId > 0)
            {
                UIEventListener.Get(headIcon.gameObject, true).onClick = OnHeadClick;
            }
        }
    }

    void OnImageLoaded(WWW www)
    {
        if (headImage != null)
        {
            headImage.mainTexture = www.texture;
        }
    }

    void OnHeadClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UserInfoPopPanel, uid);
    }
}
