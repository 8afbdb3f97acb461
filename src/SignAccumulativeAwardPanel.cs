/*
 * Shows one cumulative sign-in reward tier and lets the player claim it. OnShow takes the tier
 * config from m_data, lists its awards and enables the claim button only when the tier's status is
 * 1. A claim sends a server request. A successful reply sets the status to 2, fires
 * "UpdateSignAccumulativeList" with the tier so other listeners can update, shows a message and
 * closes the popup.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class SignAccumulativeAwardPanel : Mediator
{
	public SignAccumulativeAwardPanel()
	{
	}

	public override void Init()
	{
		showMode = UIShowMode.destroy;
		blockBtn = GetChild("Block");
		closeBtn = GetChild("frame/closeBtn");
		awradBtn = GetChild("frame/awradBtn").GetComponent<UIButton>();
		titleLb = GetChild("frame/titleLb").GetComponent<UILabel>();
		awardList = new UIGridItemList<SignAwardShowListItem>(GetChild("frame/Grid"));
	}

	protected override void OnDispose()
	{
		awardList.Dispose();
		base.OnDispose();
		blockBtn = null;
		closeBtn = null;
		awradBtn = null;
		awardList = null;
	}

	protected override void OnShow()
	{
		base.OnShow();
		UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
		// The claim button uses the button's onClick delegate list rather than UIEventListener, so
		// OnHide removes it with EventDelegate.Remove.
		EventDelegate.Add(awradBtn.onClick, OnClick);
		if (m_data is SignAccumulativeAwardCofing)
		{
			vo = m_data as SignAccumulativeAwardCofing;
			SetData(vo);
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
		UIEventListener.Get(closeBtn, true).onClick = null;
		EventDelegate.Remove(awradBtn.onClick, OnClick);
	}

	void OnClick()
	{
		// The request goes out first; the analytics event is then picked by tier id, and ids other
		// than 1 to 3 log nothing.
		NetworkUpdater.Instance.HttpReqGetSignAccumulativeAward(OnHttpResult,vo.Id);
		if(vo.Id == 1)
		{
			Umeng.Analytics.Event("signin_04");
		}
		else if(vo.Id == 2)
		{
			Umeng.Analytics.Event("signin_06");
		}
		else if(vo.Id == 3)
		{
			Umeng.Analytics.Event("signin_08");
		} 
	}

	private void SetData(SignAccumulativeAwardCofing vo)
	{
		// Status 1 is the only state in which the claim button is enabled; 2 is the value set
		// after a successful claim.
		awradBtn.isEnabled = vo.status== 1;
		awardList.SetDataList<SinginAwardVo>(vo.awardList);
		titleLb.text = vo.Name;
	}

	void OnHttpResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			// The tier is updated before the event fires, so listeners receive it already in its
			// claimed state.
			vo.status = 2;
			Singleton<EventManager>.Instance.FireEvent("UpdateSignAccumulativeList", vo);
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("领取成功！",PopType.Common);
			this.CloseUI();
		}
	}

	GameObject blockBtn;
	GameObject closeBtn;
	UIButton awradBtn;
	UILabel titleLb;

	SignAccumulativeAwardCofing vo;
	UIGridItemList<SignAwardShowListItem> awardList;
}
