/*
 * Draws one day cell of the sign-in calendar from a SignConfig. Status 2 shows the signed mark and
 * status 1 the missed mark, and the first reward's type decides the currency icon. The frame
 * sprite reflects whether the day is selected and whether it is today. A click fires the
 * "OnClickSignDayListItem" event, and SignPanel's listener then makes that day the selected one.
 */
using UnityEngine;

public class SignDayListItem : UIBaseItem
{
    private GameObject hadSignIcon;
    private GameObject notSignIcon;
    private UISprite beanIcon;
    private UISprite frameBg;
    private UILabel label;
    private UILabel label2;

    private SignConfig vo;

    public SignDayListItem()
        : base()
    {
    }

    public SignDayListItem(GameObject obj)
        : base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();

        hadSignIcon = GetChild("hadSignIcon");
        notSignIcon = GetChild("notSignIcon");
        beanIcon = GetChild("beanIcon").GetComponent<UISprite>();
        frameBg = gameObject.GetComponent<UISprite>();
        label = GetChild("Label").GetComponent<UILabel>();
        label2 = GetChild("Label2").GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        hadSignIcon = null;
        notSignIcon = null;
        beanIcon = null;
        frameBg = null;
        label = null;
        label2 = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        if (data is SignConfig)
        {
            vo = data as SignConfig;
            hadSignIcon.SetActive(vo.status == 2);
            notSignIcon.SetActive(vo.status == 1);

            // This visibility is overwritten two lines later. The effective rule is the one in
            // `visible`.
            beanIcon.gameObject.SetActive(vo.status != 2);
            // Only the first reward is read, so every day's awardList must hold at least one
            // entry.
            SinginAwardVo award = vo.awardList[0];
            // The icon shows only for days not yet signed whose first reward type is not 1.
            bool visible = vo.status != 2 && award.type != 1;
            beanIcon.gameObject.SetActive(visible);

            if (visible)
            {
                if (award.type == (int)CostType.CostType_金豆)
                {
                    beanIcon.spriteName = "q-jindou";
                }
                else
                {
                    beanIcon.spriteName = "m-paopaotang";
                }
            }

            // Shows the day's Id as the day number.
            label.text = vo.Id.ToString();
            label2.gameObject.SetActive(vo.isToday);

            // Checked in priority order: selected and today, then selected only, then today only,
            // then the plain frame.
            if (vo.IsSelected() && vo.isToday)
            {
                frameBg.spriteName = "m-anniu1";
            }
            else if (vo.IsSelected())
            {
                frameBg.spriteName = "q-rilijintian";
            }
            else if (vo.isToday)
            {
                frameBg.spriteName = "g-duanweibj";
            }
            else
            {
                frameBg.spriteName = "q-rilikuang";
            }
        }
        else
        {
            vo = null;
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
            // Nothing is sent when no SignConfig was set, e.g. after a SetData call with other
            // data.
            Singleton<EventManager>.Instance.FireEvent("OnClickSignDayListItem", vo);
        }

    }
}
