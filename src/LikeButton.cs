/*
 * Drives a like button for the uid given to SetData. The free-like count is fetched from the
 * server on SetData and again whenever the item becomes active. A click either spends a free like,
 * sends a like request with argument 2 directly, or opens the confirm panel. Every server reply
 * passes through ChangeFreeNum, which keeps iLikeFree and the button's normal sprite in step.
 * Activation wires the click handler and deactivation removes it, so clicks only arrive while the
 * item is shown.
 */
using UnityEngine;

/// <summary>
/// Like button for one uid. It tracks free likes and turns each like result into an onLikeAdd
/// notification.
/// </summary>
public class LikeButton : UIBaseItem
{
    /// <summary>
    /// Invoked from OnFreeLikeResult only when a like reply has result 1; it may stay null.
    /// </summary>
    public EventDelegate.Callback onLikeAdd;
    private UIButton button;
    private string currUid;
    //0:无免费 >0数量
    protected int iLikeFree = 0;

    public bool canClick = true;

    public LikeButton(GameObject go): base(go)
    {

    }

    public string UID
    {
        get
        {
            return currUid;
        }
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        // Null clears the uid, so later onShow calls skip the free-count request.
        if (data == null)
        {
            currUid = null;
        }
        else
        {
            currUid = data.ToString();
            NetworkUpdater.Instance.HttpReqGetFreeLikeNum(OnFreeNumResult, currUid);
        }
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        button = gameObject.GetComponent<UIButton>();
    }
    
    protected override void OnDispose()
    {
        base.OnDispose();
        button = null;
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
        UIEventListener.Get(gameObject).onClick = OnLikeBtnClick;
    }

    private void removeEvents()
    {
        UIEventListener.Get(gameObject).onClick = null;
    }
    
    private void onShow()
    {
        if (!string.IsNullOrEmpty(currUid))
        {
            NetworkUpdater.Instance.HttpReqGetFreeLikeNum(OnFreeNumResult, currUid);
        }
    }

    private void onHide()
    {
    }

    /// <summary>
    /// The free-count query's reply only updates the count.
    /// </summary>
    private void OnFreeNumResult(LitJson.JsonData json)
    {
        ChangeFreeNum(int.Parse(json["free_num"].ToString()));
    }

    /// <summary>
    /// Handles the like replies. Result 1 triggers onLikeAdd, and free_num always updates the count.
    /// </summary>
    public void OnFreeLikeResult(LitJson.JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1 && onLikeAdd != null)
        {
            onLikeAdd();
        }
        int freeNum = int.Parse(json["free_num"].ToString());
        ChangeFreeNum(freeNum);
    }

    private void ChangeFreeNum(int count)
    {
        // The sprite is only swapped when the count changes. Since iLikeFree starts at 0, a first
        // reply of 0 leaves the sprite as configured.
        if (iLikeFree != count)
        {
            button.normalSprite = count > 0 ? "g-xihuan2" : "g-xihuan";
        }
        iLikeFree = count;
    }

    private void OnLikeBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("personalcenter_01_04");

        // Liking yourself is refused with a popup and sends no request.
        if (currUid == LocalDataMgr.UID)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("在自恋的路上你已经没有对手了!", PopType.Common);
            return;
        }
        if (iLikeFree > 0)
        {
            // The free count drops locally before the request, so 3 becomes 2 at once; the reply's
            // free_num then overwrites it through OnFreeLikeResult.
            ChangeFreeNum(iLikeFree - 1);
            NetworkUpdater.Instance.HttpReqLikeAdd(OnFreeLikeResult, currUid, 1);    //免费送赞
            
        }
        else if (LikeCheckPopPanel.withoutTip)
        {
            NetworkUpdater.Instance.HttpReqLikeAdd(OnFreeLikeResult, currUid, 2);
        }
        else
        {
            // With no free like and the tip not suppressed, the confirm panel opens with this
            // button as its data.
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LikeCheckPopPanel, this);
        }
    }
}
