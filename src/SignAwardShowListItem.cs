/*
 * Displays one reward as an amount-and-name label with a currency icon, and opens the money
 * content popup with that reward when clicked. Clicks are bound only while the item is active.
 * Other data types hide the item.
 */
using UnityEngine;


public class SignAwardShowListItem : UIBaseItem
{
    private UILabel label;
    private UISprite icon;
    private SinginAwardVo vo;

    public SignAwardShowListItem()
        : base()
    {
    }

    public SignAwardShowListItem(GameObject obj)
        : base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        label = GetChild("Label").GetComponent<UILabel>();
        icon = GetChild("icon").GetComponent<UISprite>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        label = null;
        icon = null;
        vo = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        if (data is SinginAwardVo)
        {
            vo = data as SinginAwardVo;
            // The name comes from the raw type value 1, e.g. number 5 with type 1 gives "5个金豆",
            // and any other type gives the candy name. The icon below compares against the
            // CostType enum instead.
            label.text = string.Format("{0}个{1}", vo.number, vo.type == 1 ? "金豆" : "泡泡糖");
            if (vo.type == (int)CostType.CostType_金豆)
            {
                // Gold-bean rewards use the bean sprite, and every other type uses the candy
                // sprite.
                icon.spriteName = "q-douzi";
            }
            else
            {
                icon.spriteName = "q-ppt";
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
        // vo comes from the last SetData call. A hidden item has no click handler.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MoneyContentPopPanel, vo);
    }

}
