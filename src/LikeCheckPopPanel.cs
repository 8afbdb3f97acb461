/*
 * A confirmation pop-up for a like action. Yes sends a like request for the LikeButton passed in
 * as the panel's data and then closes; the block area and No just close. The check box stores its
 * value in the static withoutTip, which outlives the destroyed panel and sets the toggle's
 * starting state the next time the panel opens.
 */
using UnityEngine;

public class LikeCheckPopPanel : Mediator
{
    GameObject closeBtn;
    GameObject yesBtn;
    GameObject noBtn;
    GameObject checkBox;
    UIToggle toggle;
    public static bool withoutTip = false;

    public override void Init()
    {
        showMode = UIShowMode.destroy;
        closeBtn = GetChild("Block");
        yesBtn = GetChild("frame/yesBtn");
        noBtn = GetChild("frame/noBtn");
        checkBox = GetChild("frame/checkBox");
        toggle = checkBox.GetComponent<UIToggle>();
    }

    protected override void OnShow()
    {
        base.OnShow();
        UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(yesBtn, true).onClick = OnYesBtnClick;
        UIEventListener.Get(noBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(checkBox, true).onClick = OnCheckBoxClick;
        toggle.startsActive = withoutTip;
    }

    protected override void OnHide()
    {
        base.OnHide();
        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(yesBtn, true).onClick = null;
        UIEventListener.Get(noBtn, true).onClick = null;
        UIEventListener.Get(checkBox, true).onClick = null;
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        closeBtn = null;
        yesBtn = null;
        noBtn = null;
        checkBox = null;
    }

    void OnYesBtnClick(GameObject go)
    {
        // Data that is not a LikeButton is ignored, but the panel still closes. The request result
        // goes to the button's own handler.
        if (m_data is LikeButton)
        {
            LikeButton btn = m_data as LikeButton;
            NetworkUpdater.Instance.HttpReqLikeAdd(btn.OnFreeLikeResult, btn.UID, 2);
        }
        OnCloseBtnClick(go);
    }

    void OnCheckBoxClick(GameObject go)
    {
        withoutTip = toggle.value;
    }
}
