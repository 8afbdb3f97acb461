/*
 * Shows the awards the player has just received, either from a SignConfig or from a single
 * SinginAwardVo passed in m_data. A SignConfig shows its whole award list. A single award is
 * wrapped in a one-item list and can also show a tip. In both cases the description text is chosen
 * from the first award's type. All three buttons only close the popup.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class SignGotAwardPopPanel : Mediator
{
	public SignGotAwardPopPanel()
	{
	}

	public override void Init()
	{
		showMode = UIShowMode.destroy;
		blockBtn = GetChild("Block");
		closeBtn = GetChild("frame/closeBtn");
		awardBtn = GetChild("frame/awardBtn");
		titleLb = GetChild("frame/titleLb").GetComponent<UILabel>();
		contentLb = GetChild("frame/contentLb").GetComponent<UILabel>();
		awardList = new UIGridItemList<SignAwardShowListItem>(GetChild("frame/Grid"));
		tipBox = GetChild("frame/tipBox");
		tipLb = GetChild("frame/tipBox/Label").GetComponent<UILabel>();
	}

	protected override void OnDispose()
	{
		awardList.Dispose();
		base.OnDispose();
		blockBtn = null;
		closeBtn = null;
		awardBtn = null;
		titleLb = null;
		contentLb = null;
		awardList = null;
	}

	protected override void OnShow()
	{
		base.OnShow();
		UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(awardBtn, true).onClick = OnCloseBtnClick;
        // The tip box is hidden on every show and only turned on in SetAward when the award
        // carries tip text.
        tipBox.SetActive(false);
		if (m_data is SignConfig)
		{
			vo = m_data as SignConfig;
			SetGoods(vo);
		}
		else if(m_data is SinginAwardVo)
		{
			SetAward(m_data as SinginAwardVo);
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
		UIEventListener.Get(awardBtn, true).onClick = null;
	}

	void OnClick()
	{
		Singleton<PopMessageItemMgr>.Instance.ShowMsg("领取成功！",PopType.Common);
		this.CloseUI();
	}

	/// <summary>
	/// Reads awardList[0] for the description, so the config must have at least one award.
	/// </summary>
	private void SetGoods(SignConfig vo)
	{
		awardList.SetDataList<SinginAwardVo>(vo.awardList);
		this.SetType(vo.awardList[0].type);
	}

	private void SetAward(SinginAwardVo vo)
	{
		List<SinginAwardVo> list = new List<SinginAwardVo>();
		list.Add(vo);
		awardList.SetDataList<SinginAwardVo> (list);
		this.SetType(vo.type);
        // A null or empty tipText leaves the tip box hidden. Otherwise the text is wrapped in
        // color markup.
        if (!string.IsNullOrEmpty(vo.tipText))
        {
			tipBox.SetActive(true);
            tipLb.text = string.Format("[439B9E]{0}[-]",vo.tipText);
        }
	}

	/// <summary>
	/// Type 1 shows the bean description and any other type the sweet description, the same split
	/// MoneyContentPopPanel uses.
	/// </summary>
	private void SetType(int type){
		if (type == 1)
		{
			contentLb.text = "刻在魔法之书上蕴含能量的秘果，隐藏在炽热的撒哈拉沙漠里。\n在点赞、补签里要用到它。";
		}
		else 
		{
			contentLb.text = "天然浇灌的杰作，媲比绚丽彩虹的糖果，是幸运的象征。\n在魔法屋里兑换部分皮肤、挂件和炸弹等都需要它。";
		}
	}

	GameObject blockBtn;
	GameObject closeBtn;
	GameObject awardBtn;
	UILabel titleLb;
	UILabel contentLb;
    GameObject tipBox;
    UILabel tipLb;

	SignConfig vo;
	UIGridItemList<SignAwardShowListItem> awardList;
}
