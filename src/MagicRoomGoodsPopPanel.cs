/*
 * Shows the detail popup for one shop goods item and handles buying, equipping or unequipping it.
 * OnShow takes the GoodsConfig passed in m_data, keeps it in goodsVo and fills the labels through
 * SetGoods. A click on the buy button either toggles use of an owned item or, after a rank check
 * and a balance check, sends a buy request. Each server callback acts only when the result is 1
 * and the returned goods_id matches goodsVo. It then updates the shared GoodsConfig and calls
 * SetGoods again, so the button text follows the new state.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class MagicRoomGoodsPopPanel : Mediator
{
	public MagicRoomGoodsPopPanel()
	{
	}

	public override void Init()
	{
		showMode = UIShowMode.destroy;
		blockBtn = GetChild("Block");
		buyBtn = GetChild("frame/buyBtn").GetComponent<UIButton>();
		timeLb = GetChild("frame/timeLb").GetComponent<UILabel>();
		nameLb = GetChild("frame/nameLb").GetComponent<UILabel>();
		descLb = GetChild("frame/descLb").GetComponent<UILabel>();
		buttonLb = GetChild("frame/buyBtn/Label").GetComponent<UILabel>();
		moneyLb = GetChild("frame/moneyLb").GetComponent<UILabel>();
		moneyIcon = GetChild("frame/moneyLb/icon").GetComponent<UISprite>();
		skinIcon = GetChild("frame/roleBG/skinIcon").GetComponent<UISprite>();
		// The scale tween sits on the buy button itself; OnClick plays it and onFinished rewinds
		// it.
		tween = buyBtn.GetComponent<TweenScale>();
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		blockBtn = null;
		buyBtn = null;
		timeLb = null;
		nameLb = null;
		descLb = null;
		moneyLb = null;
		moneyIcon = null;
		skinIcon = null;
	}

	protected override void OnShow()
	{
		base.OnShow();
		// Handlers are attached on every show and cleared in OnHide, so a hidden panel does not
		// react to clicks or tween events.
		UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(buyBtn.gameObject, true).onClick = OnClick;
		EventDelegate.Add(tween.onFinished, onFinished);
		// goodsVo must be assigned before SetGoods runs, because SetGoods reads goodsVo.status
		// rather than its parameter. Any other kind of m_data leaves goodsVo null.
		if (m_data is GoodsConfig)
		{
			goodsVo = m_data as GoodsConfig;
			Umeng.Analytics.Event("shop_click_" + goodsVo.Id);
			SetGoods(goodsVo);
		}
		else
		{
			goodsVo = null;
		}
	}

	protected override void OnHide()
	{
		base.OnHide();
		UIEventListener.Get(blockBtn, true).onClick = null;
		UIEventListener.Get(buyBtn.gameObject, true).onClick = null;
		EventDelegate.Remove(tween.onFinished, onFinished);
	}

	/// <summary>
	/// Only conditions with Key 1 are checked, as a minimum value compared against
	/// LocalDataMgr.Star. The first unmet one shows a message with the required level name and star
	/// count and returns false. An empty condition list returns true.
	/// </summary>
	protected bool CheckCondition(GoodsConfig vo)
	{
		for(int i = 0; i < vo.conditionList.Count; ++i)
		{
			GoodsConditionVo item = vo.conditionList[i];
			if(item.Key == 1 && item.Value > LocalDataMgr.Star)
			{
				uint level,star;
				LevelConfig levelVo;
				// The required value is converted into a level config and a star count, which are
				// used only to build the message text.
				MathUtil.GetLevel((uint)item.Value, out level, out star,out levelVo);
				Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("段位要达到{0}{1}星方可使用!",levelVo.Name,star), PopType.Common);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Rewinding and disabling the tween after each run lets the next click play it again from the
	/// start.
	/// </summary>
	void onFinished()
	{
		tween.ResetToBeginning();
		tween.enabled = false;
	}

	/// <summary>
	/// Status 1 means owned: the button sends a use or unuse request depending on IsUsing. Any
	/// other status goes down the exchange path, which needs both the rank condition and enough
	/// currency before HttpReqBuyGoods is sent.
	/// </summary>
	void OnClick(GameObject go)
	{
		tween.PlayForward();
		if (goodsVo.status == 1) // 已拥有
		{
            if (goodsVo.IsUsing())
            {
                NetworkUpdater.Instance.HttpReqUnuseGoods(OnUnusedResult, goodsVo.Id, goodsVo.type);
            }
            else
            {
                Umeng.Analytics.Event("shop_use_" + goodsVo.Id);
                NetworkUpdater.Instance.HttpReqUseGoods(OnUsedResult, goodsVo.Id, goodsVo.type);
            }
		}
		else
		{
			Umeng.Analytics.Event("shop_exchange_" + goodsVo.Id);
            // When the rank check fails, CheckCondition has already shown its message, so nothing
            // more is done here.
            if (this.CheckCondition(goodsVo))
            {
                bool enough = true;
                // CostType 1 is compared with LocalDataMgr.Bean; every other value is compared
                // with LocalDataMgr.Sweet. For example, CostNum 200 with Bean 150 fails and shows
                // the bean shortage message.
                if (goodsVo.CostType == 1)
                {
                    enough = LocalDataMgr.Bean >= goodsVo.CostNum;
                }
                else
                {
                    enough = LocalDataMgr.Sweet >= goodsVo.CostNum;
                }
                if (enough)
                {
                    NetworkUpdater.Instance.HttpReqBuyGoods(this.OnBuyResult, goodsVo.Id);
                }
				else
				{
					if (goodsVo.CostType == 1)
					{
						Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("您的金豆不足{0}!",goodsVo.CostNum), PopType.Common);
					}
					else
					{
						Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("您的泡泡糖不足{0}!",goodsVo.CostNum), PopType.Common);
					}
				}
            }
		}
	}

	/// <summary>
	/// Converts an absolute end timestamp into the time left from now, picking the largest unit
	/// that fits. The division is on ints, so it truncates before Mathf.Round. For example, 5400
	/// seconds left gives 5400/3600 = 1 and the text "1小时".
	/// </summary>
	private string FormatTime(int time)
	{
		time = time - MathUtil.GetTimeStamp();
		if(time < 0)
		{
			return Mathf.Round(time/3600) + "分钟";
		}

		if(time < 3600)
		{
			return Mathf.Round(time/60) + "分钟";
		}

		if(time < 3600*24)
		{
			return Mathf.Round(time/3600) + "小时";
		}

		// 3 days and 5 hours left is 277200 seconds, which is under one week; 277200/86400 = 3,
		// giving "3天".
		if(time < 3600*24*7)
		{
			return Mathf.Round(time/(3600*24)) + "天";
		}

		if(time < 3600*24*30)
		{
			return Mathf.Round(time/(3600*24*7)) + "周";
		}
		if(time < 3600*24*365)
		{
			return Mathf.Round(time/(3600*24*30)) + "月";
		}
		else
		{
			return Mathf.Round(time/(3600*24*365)) + "年";
		}
	}

	/// <summary>
	/// Fills the popup from the config and chooses the button text and sprite from ownership and
	/// use state.
	/// </summary>
	private void SetGoods(GoodsConfig vo)
	{
		// An endTime from the server takes priority and is shown as time remaining. Otherwise a
		// positive ExpireTime is shown as a duration in days. Otherwise the item is shown as
		// permanent.
		if (vo.endTime > 0)
		{
			timeLb.text = string.Format("剩余时间：{0}", FormatTime( vo.endTime));
		}
		else if(vo.ExpireTime>0)
		{
			timeLb.text = string.Format("使用时间：{0}天", vo.ExpireTime);
		}
		else
		{
			timeLb.text = "使用时间：永久";
		}
		nameLb.text = vo.Name;
		descLb.text = vo.Desc;
		moneyLb.text = vo.CostNum.ToString();
		skinIcon.spriteName = vo.Icon.ToString();
		skinIcon.MakePixelPerfect();
		// CostType 2 shows the sweet icon; any other value shows the bean icon.
		if(vo.CostType == 2)
		{
			moneyIcon.spriteName = "m-paopaotang";
		}
		else
		{
			moneyIcon.spriteName = "q-jindou";
		}
		// There are three button states: owned and in use, owned but not in use, and not owned.
		if (goodsVo.status == 1)
		{
			if (goodsVo.IsUsing())
			{
				buttonLb.text = "卸下";
				buyBtn.normalSprite = "m-anniu1";
			}
			else
			{
				buttonLb.text = "使用";
				buyBtn.normalSprite = "m-anniu2";
			}
		}
		else
		{
			buttonLb.text = "兑换";
			buyBtn.normalSprite = "g-shangchuanluyin1";
		}
	}

	/// <summary>
	/// After a successful purchase only the local status is set to owned. SetGoods then switches
	/// the button to the use state.
	/// </summary>
	void OnBuyResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			int id = int.Parse(json["goods_id"].ToString());
            // The id check keeps a late reply for a different item from changing the goods now
            // shown.
            if(id == goodsVo.Id)
            {
                goodsVo.status = 1;
                SetGoods(goodsVo);
            }
		}
	}

	void OnUsedResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			int id = int.Parse(json["goods_id"].ToString());
            if(id == goodsVo.Id)
            {
                // LocalDataMgr.UseGoods records the new use state on the shared config, so IsUsing
                // reflects it when SetGoods redraws the button.
                LocalDataMgr.UseGoods(goodsVo, true);
                SetGoods(goodsVo);
            }
		}
	}

    void OnUnusedResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			int id = int.Parse(json["goods_id"].ToString());
            if(id == goodsVo.Id)
            {
                LocalDataMgr.UseGoods(goodsVo, false);
                SetGoods(goodsVo);
            }
		}
	}
	GameObject blockBtn;
	UIButton buyBtn;
	UILabel timeLb;
	UILabel nameLb;
	UILabel descLb;
	UILabel moneyLb;
	UILabel buttonLb;
	UISprite moneyIcon;
	UISprite skinIcon;
	TweenScale tween;
	/// <summary>
	/// The goods shown, shared with the shop list. Changes made here are visible to the list panel.
	/// </summary>
	GoodsConfig goodsVo;
}
