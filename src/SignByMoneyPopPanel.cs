/*
 * Asks the player to confirm a make-up sign-in paid with currency. OnShow reads the SignConfig
 * from m_data, names the currency from CostType (2 is sweets, anything else is beans) and shows
 * the cost and the current balance. When the balance is short it colors the balance red. On
 * confirm the balance is checked again. If it is enough, "OnSignByMoney" is fired with the config
 * for another part of the program to handle. Otherwise a shortage message is shown and the popup
 * closes.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class SignByMoneyPopPanel : Mediator
{
	public SignByMoneyPopPanel()
	{
	}

	public override void Init()
	{
		showMode = UIShowMode.destroy;
		blockBtn = GetChild("Block");
		buyBtn = GetChild("frame/buyBtn").GetComponent<UIButton>();
		contentLb = GetChild("frame/contentLb").GetComponent<UILabel>();
		moneyLb = GetChild("frame/moneyLb").GetComponent<UILabel>();
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		blockBtn = null;
		buyBtn = null;
		contentLb = null;
		moneyLb = null;
	}

	protected override void OnShow()
	{
		base.OnShow();
		UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
		EventDelegate.Add(buyBtn.onClick, OnClick);
		if (m_data is SignConfig)
		{
			vo = m_data as SignConfig;
			string typeName = vo.CostType == 2?"泡泡糖":"金豆";
			int userMoney = vo.CostType == 2?LocalDataMgr.Sweet:LocalDataMgr.Bean;
			contentLb.text = string.Format("补签需要消耗{0}个{1}\n是否补签?",vo.needNum,typeName);
			// Argument {2} is the color code: with needNum 50 and a balance of 30 the balance is
			// drawn in FF0000, and with a balance of 50 or more in the normal color.
			moneyLb.text = string.Format("[439B9EFF]拥有{1}数量：[{2}]{0}[-][-]",userMoney,typeName,vo.needNum > userMoney?"FF0000":"439B9EFF");
		}
		else
		{
			vo = null;
		}
	}

	protected override void OnHide()
	{
		base.OnHide();
		UIEventListener.Get(blockBtn, true).onClick = null;
		EventDelegate.Remove(buyBtn.onClick, OnClick);
	}

	/// <summary>
	/// The balance is read again at click time instead of using the value shown in OnShow. When the
	/// event fires the popup stays open here.
	/// </summary>
	void OnClick()
	{
		string typeName = vo.CostType == 2?"泡泡糖":"金豆";
		int userMoney = vo.CostType == 2?LocalDataMgr.Sweet:LocalDataMgr.Bean;
		bool enough = userMoney >= vo.needNum;
		if (enough)
		{
			Singleton<EventManager>.Instance.FireEvent("OnSignByMoney",vo);
		}
		else
		{
			// Arguments are passed as needNum then the currency name, and the format places the
			// name first.
			Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("{1}不足{0}!",vo.needNum,typeName), PopType.Common);
			this.CloseUI();
		}
	}

	GameObject blockBtn;
	UIButton buyBtn;
	UILabel contentLb;
	UILabel moneyLb;
	SignConfig vo;
}
