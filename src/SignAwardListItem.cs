/*
 * Displays one reward of the selected sign-in day: its amount and a currency icon. A click, bound
 * only while the item is active, opens the money content popup with that reward.
 */
using UnityEngine;

public class SignAwardListItem : UIBaseItem
{
    private UISprite icon;
    private UILabel label;
    private SinginAwardVo vo;

    public SignAwardListItem()
        : base()
    {
    }

    public SignAwardListItem(GameObject obj)
        : base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        icon = GetChild("icon").GetComponent<UISprite>();
        label = GetChild("Label").GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        // Only icon and vo are cleared here. label keeps its reference.
        icon = null;
        vo = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);

        if (data is SinginAwardVo)
        {
            vo = data as SinginAwardVo;
            label.text = vo.number.ToString();
            // Gold-bean rewards use the bean sprite. Every other type falls back to the candy
            // sprite.
            if (vo.type == (int)CostType.CostType_金豆)
            {
                icon.spriteName = "q-jindou";
                icon.MakePixelPerfect();
            }
            else
            {
                icon.spriteName = "m-paopaotang";
                icon.MakePixelPerfect();
            }
        }
        else
        {
            vo = null;
            // Data of any other type clears vo and hides the item, so its click cannot fire with
            // stale data.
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
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MoneyContentPopPanel, vo);
    }
}
