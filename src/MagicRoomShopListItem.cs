/*
 * Displays one item in the magic-room shop list and handles clicks on it. OnConfig caches the
 * child widgets. SetData fills them from a GoodsConfig: the icon, the currency, the owned or
 * in-use state, the duration and the price. OnActive binds the click handler only while the item
 * is active. A click then opens the goods popup, or shows an expired message, based on the
 * GoodsConfig kept from the last SetData call.
 */
using UnityEngine;
/// <summary>
/// 魔法商品列表 item
/// </summary>
public class MagicRoomShopListItem : UIBaseItem
{
    private GameObject light;
    private UISprite skinIcon;
    private UISprite moneyIcon;
    private UILabel nameLb;
    private UILabel stateLb;
    private UILabel priceLb;
    private UILabel timeLb;

    /// <summary>
    /// Taken from the root object itself, not a child, in OnConfig.
    /// </summary>
    public UIToggle toggle;

    /// <summary>
    /// The last GoodsConfig given to SetData, or null when other data was passed. OnSelected reads
    /// it without a null check.
    /// </summary>
    GoodsConfig goodsVo;

    public MagicRoomShopListItem()
        : base()
    {
    }

    public MagicRoomShopListItem(GameObject obj)
        : base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();

        light = GetChild("light");
        skinIcon = GetChild("skinIcon").GetComponent<UISprite>();
        moneyIcon = GetChild("moneyBox/icon").GetComponent<UISprite>();
        nameLb = GetChild("nameBox/Label").GetComponent<UILabel>();
        stateLb = GetChild("stateLb").GetComponent<UILabel>();
        timeLb = GetChild("timeLb").GetComponent<UILabel>();
        priceLb = GetChild("moneyBox/Label").GetComponent<UILabel>();

        toggle = gameObject.GetComponent<UIToggle>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        light = null;
        skinIcon = null;
        moneyIcon = null;
        nameLb = null;
        stateLb = null;
        timeLb = null;
        priceLb = null;
        toggle = null;
    }

    /// <summary>
    /// Maps the goods type to the matching id in LocalDataMgr: 2 gives BombId, 3 gives
    /// RoleEffectId, 4 gives BombEffectId, and any other type, including 1, falls back to RoleID.
    /// </summary>
    private int GetMyUsingGoodsId(GoodsConfig vo)
    {
        int goodsId = LocalDataMgr.RoleID;
        if (vo.type == 2)
        {
            goodsId = LocalDataMgr.BombId;
        }
        else if (vo.type == 3)
        {
            goodsId = LocalDataMgr.RoleEffectId;
        }
        else if (vo.type == 4)
        {
            goodsId = LocalDataMgr.BombEffectId;
        }

        return goodsId;
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        if (data is GoodsConfig)
        {
            GoodsConfig vo = data as GoodsConfig;
            goodsVo = vo;

            skinIcon.spriteName = vo.Icon.ToString();
            skinIcon.MakePixelPerfect();

            // The currency sprite is picked by CostType. The other branch uses a slightly larger
            // square (39 instead of 36).
            if (vo.CostType == (int)CostType.CostType_泡泡堂)
            {
                moneyIcon.spriteName = "m-paopaotang";
                moneyIcon.width = 36;
                moneyIcon.height = 36;
            }
            else
            {
                moneyIcon.spriteName = "q-jindou";
                // 这两行是修改金豆图标尺寸的
                moneyIcon.width = 39;
                moneyIcon.height = 39;
            }

            nameLb.text = vo.Name;

            // Only status 1 shows a state. It reads in use or owned depending on IsUsing; every
            // other status clears the label.
            if (vo.status == 1)
            {
                if (vo.IsUsing() == true)
                {
                    stateLb.text = "使用中";
                }
                else
                {
                    stateLb.text = "已拥有";
                }
            }
            else
            {
                stateLb.text = string.Empty;
            }

            // A positive ExpireTime is shown as a duration in days, e.g. 7 becomes "使用时间：7天". Zero
            // or less shows the description text instead.
            if (vo.ExpireTime > 0)
            {
                timeLb.text = string.Format("使用时间：{0}天", vo.ExpireTime);
            }
            else
            {
                timeLb.text = vo.Desc;
            }

            priceLb.text = vo.CostNum.ToString();

            // The highlight follows the same IsUsing check as the state label.
            light.SetActive(vo.IsUsing());
        }
        else
        {
            goodsVo = null;
        }
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            // The click handler is attached when the item becomes active and cleared when it is
            // deactivated, so hidden items do not react to clicks.
            UIEventListener.Get(gameObject).onClick = OnSelected;
        }
        else
        {
            UIEventListener.Get(gameObject).onClick = null;
        }
    }

    private void OnSelected(GameObject go)
    {
        // Active goods open the goods popup with the item's data. Inactive goods only show a pop
        // message.
        if (goodsVo.IsActived() == true)
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MagicRoomGoodsPopPanel, data);
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("该物品已经过期!", PopType.Common);
        }
    }
}
