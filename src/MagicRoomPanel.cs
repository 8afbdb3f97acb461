/*
 * Runs the shop screen, which lists goods by type tab and by an owned/for-sale filter. On show it
 * resets every GoodsConfig and draws tab 0 from local data. It then asks the server for currency
 * balances and for the player's owned goods. The owned-goods reply marks entries as owned, sets
 * their end time and use state, and then refreshes the list. ShowTabIndex builds each list again
 * from GoodsConfig.GetList using tabIndex and filterType. Tab clicks, the popup filter and the
 * "UseGoodsChanged" event all feed into that rebuild or into a refresh.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class MagicRoomPanel : Mediator
{
	public MagicRoomPanel()
	{
	}

	public override void Init()
	{
		showMode = UIShowMode.destroy;
		blockBtn = GetChild("Block");
		closeBtn = GetChild("closeBtn");
        moneyBtn = GetChild("moneyBox/moneyBtn");
		colorLb = GetChild("moneyBox/Label").GetComponent<UILabel>();
		beanLb = GetChild("beanBox/Label").GetComponent<UILabel>();
        saleLb = GetChild("saleLb").GetComponent<UILabel>();
        popupList = GetChild("titleBar/Panel/Popup List").GetComponent<UIPopupList>();
		tabBtnCSList = new List<UIButton>();
		// The four tab buttons are found by the names "button (1)" to "button (4)". Their order in
		// tabBtnCSList sets the tab index.
		for(int i = 0;i < 4; ++i)
		{
			GameObject obj = GetChild(string.Format("titleBar/Grid/button ({0})",i+1));
			tabBtnCSList.Add(obj.GetComponent<UIButton>());
		}
		itemList = new UIGridItemList<MagicRoomShopListItem>(GetChild("Scroll View/itemList"));
        // Maps tab index to goods type: tab 0 shows type 1, tab 3 shows type 4.
        typeList = new int[]{ 1,2,3,4};
	}

	protected override void OnDispose()
	{
		itemList.Dispose();
		base.OnDispose();
		closeBtn = null;
		blockBtn = null;
        moneyBtn = null;
		colorLb = null;
		beanLb = null;
        popupList = null;
		tabBtnCSList = null;
		itemList = null;
	}

	protected override void OnShow()
	{
		base.OnShow();
		UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(moneyBtn, true).onClick = OnMoneyBtnClick;
		for(int i = 0; i < tabBtnCSList.Count; ++i)
		{
			UIEventListener.Get(tabBtnCSList[i].gameObject, true).onClick = OnTabBtnClick;
		}
        EventDelegate.Add(popupList.onChange, OnPopupCheanged);
		List<GoodsConfig> list = GoodsConfig.GetList();
		for(int i = 0; i < list.Count; ++i)
		{
			GoodsConfig item = list[i];
			// Reset runs before the goods list request, so ownership data from an earlier visit is
			// cleared before the server reply sets it again.
			item.Reset();
		}
		ShowTabIndex(0);
		NetworkUpdater.Instance.HttpReqGetMoney(OnMoneyResult);
		NetworkUpdater.Instance.HttpReqGetGoodsList(OnGoodsListResult, 0);
        // Registered here and removed in OnHide, so the list only redraws use-state changes while
        // the shop is visible.
        Singleton<EventManager>.Instance.AddEventListener("UseGoodsChanged", OnGoodsChanged);
	}

	protected override void OnHide()
	{
		base.OnHide();
		UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(moneyBtn, true).onClick = null;
		for(int i = 0; i < tabBtnCSList.Count; ++i)
		{
			UIEventListener.Get(tabBtnCSList[i].gameObject, true).onClick = null;
		}
        EventDelegate.Remove(popupList.onChange, OnPopupCheanged);
        Singleton<EventManager>.Instance.RemoveEventListener("UseGoodsChanged", OnGoodsChanged);
	}

    void OnGoodsChanged(object p, System.EventArgs args)
    {
        itemList.Refresh();
    }
    
    /// <summary>
    /// The popup value "已拥有" sets filterType to 1 (owned only); any other value sets 0 (everything
    /// shown). The current tab is then rebuilt with the new filter.
    /// </summary>
    void OnPopupCheanged()
    {
        if (popupList.value == "已拥有" )
		{
            filterType = 1;
            saleLb.text = "已经拥有";
		}
		else
		{
            filterType = 0;
            saleLb.text = "正在出售";
		}
        this.ShowTabIndex(tabIndex);
    }

	/// <summary>
	/// Closes the shop before opening the currency panel.
	/// </summary>
	void OnMoneyBtnClick(GameObject go)
	{
		Umeng.Analytics.Event("shop_00");
        CloseUI();
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PaoPaoTangPanel);
	}

	/// <summary>
	/// Finds the clicked button's position in tabBtnCSList and uses it as the tab index. A click
	/// from an object not in the list does nothing.
	/// </summary>
	void OnTabBtnClick(GameObject go)
	{
		for(int i = 0; i < tabBtnCSList.Count; ++i)
		{
			UIButton item = tabBtnCSList[i];
			if(go == item.gameObject)
			{
				ShowTabIndex(i);
				break;
			}
		}
	}

	/// <summary>
	/// The selected tab's button is disabled and the others are enabled, so the selected tab cannot
	/// be clicked again. Goods are kept when their type matches the tab and IsShow is true.
	/// filterType 0 keeps all of them; filterType 1 keeps only those with status 1.
	/// </summary>
	void ShowTabIndex(int index)
	{
		tabIndex = index;
		for(int i = 0; i < tabBtnCSList.Count; ++i)
		{
			UIButton item = tabBtnCSList[i];
			item.isEnabled = !(i == index);
		}
		List<GoodsConfig> allList = GoodsConfig.GetList();
        List<GoodsConfig> list = new List<GoodsConfig>();
        int currentType = typeList[index];
        for (int i = 0; i < allList.Count; ++i)
        {
            GoodsConfig vo = allList[i];
            if(vo.type == currentType && vo.IsShow)
            {
                if (filterType == 0 || vo.status == filterType)
                {
                    list.Add(vo);
                }
            }
        }
		itemList.SetDataList<GoodsConfig>(list);
	}

	/// <summary>
	/// Stores the balances in LocalDataMgr, where the goods popup reads them for its affordability
	/// check, then shows them in the two labels.
	/// </summary>
	void OnMoneyResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			LocalDataMgr.Bean = int.Parse(json["bean"].ToString());
			LocalDataMgr.Sweet = int.Parse(json["sweet"].ToString());
			colorLb.text = LocalDataMgr.Sweet.ToString();
			beanLb.text = LocalDataMgr.Bean.ToString();
		}
	}

	/// <summary>
	/// Every listed goods id is marked owned and given its end_time. Entries whose status is 1 are
	/// also set as in use. Refresh redraws the items already listed.
	/// </summary>
	void OnGoodsListResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			JsonData list = json["list"];
			for (int i = 0; i < list.Count; ++i)
			{
				JsonData goods = list[i];
				int id = int.Parse(goods["goods_id"].ToString());
				GoodsConfig vo = GoodsConfig.Get(id);
                vo.status = 1;
                vo.endTime = int.Parse(goods["end_time"].ToString());
				if (int.Parse(goods["status"].ToString()) == 1)
				{
					LocalDataMgr.UseGoods(vo, true);
				}
			}
			itemList.Refresh();
		}
	}

	GameObject blockBtn;
	GameObject closeBtn;
	GameObject moneyBtn;
	UILabel colorLb;
	UILabel beanLb;
    UILabel saleLb;
    UIPopupList popupList;
	UIGridItemList<MagicRoomShopListItem> itemList;
	List<UIButton> tabBtnCSList;
	int[] typeList;
	int tabIndex;
    /// <summary>
    /// 0 shows all goods, 1 shows only owned goods; set by OnPopupCheanged.
    /// </summary>
    int filterType;
}
