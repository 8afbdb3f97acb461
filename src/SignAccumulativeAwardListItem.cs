/*
 * Displays one cumulative sign-in reward chest in the sign panel grid. SetData reads the reward's
 * status: 1 shows the glow effect, 2 shows the claimed sprite, and anything else shows the closed
 * chest. A click, bound only while the item is active, opens the cumulative award panel with the
 * reward and logs an analytics event for ids 1 to 3.
 */
using UnityEngine;

public class SignAccumulativeAwardListItem : UIBaseItem
{
    private GameObject effect;
    private UISprite icon;
    private SignAccumulativeAwardCofing vo;

    public SignAccumulativeAwardListItem()
        : base()
    {
    }

    public SignAccumulativeAwardListItem(GameObject obj)
        : base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        effect = GetChild("effect");
        icon = gameObject.GetComponent<UISprite>();
        // The effect stays hidden until SetData decides from the status.
        effect.SetActive(false);
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        effect = null;
        icon = null;
        icon = null;
        vo = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);

        if (data is SignAccumulativeAwardCofing)
        {
            vo = data as SignAccumulativeAwardCofing;
            // Only status 1 turns the effect on. It is recomputed on every SetData, so a claimed
            // (2) reward loses it.
            effect.SetActive(vo.status == 1);
            if (vo.status == 2)
            {
                icon.spriteName = "q-yilingqu";
                icon.MakePixelPerfect();
            }
            else
            {
                icon.spriteName = "q-baoxiang";
                icon.MakePixelPerfect();
            }
        }
        else
        {
            vo = null;
            // Data of any other type clears vo and hides the item.
            SetActive(false);
        }
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        UIEventListener listener = UIEventListener.Get(gameObject);
        listener.onClick = value ? new UIEventListener.VoidDelegate(OnClick) : null;

    }

    private void OnClick(GameObject go)
    {
        if (vo != null)
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignAccumulativeAwardPanel, vo);


            // Only reward ids 1, 2 and 3 have analytics events. Other ids open the panel without
            // logging.
            if (vo.Id == 1)
            {
                Umeng.Analytics.Event("signin_03");
            }
            else if (vo.Id == 2)
            {
                Umeng.Analytics.Event("signin_05");
            }
            else if (vo.Id == 3)
            {
                Umeng.Analytics.Event("signin_07");
            }

        }

    }

    private void OnHttpResult(LitJson.JsonData json)
    {
        // On a successful result, the reward is marked claimed (status 2) and the item is redrawn.
        int result = int.Parse(json["result"].ToString());
        if (result == (int)HttpRequest.REQUEST_SUCCESS)
        {
            vo.status = 2;
            Refresh();
        }
    }
}
