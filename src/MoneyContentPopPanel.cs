/*
 * Shows an info popup for one of the two currencies, chosen by the SinginAwardVo passed in m_data:
 * type 1 shows the bean icon, name and texts, and any other type shows the sweet ones. Clicking
 * the block layer closes it. Non-SinginAwardVo data leaves the labels unchanged.
 */
using LitJson;
using UnityEngine;

public class MoneyContentPopPanel : Mediator
{
	public MoneyContentPopPanel()
	{
	}

	public override void Init()
	{
		showMode = UIShowMode.destroy;
		blockBtn = GetChild("Block");
		icon = GetChild("frame/moneyBox/icon").GetComponent<UISprite>();
		nameLb = GetChild("frame/nameLb").GetComponent<UILabel>();
		contentLb = GetChild("frame/contentLb").GetComponent<UILabel>();
		noteLb = GetChild("frame/noteLb").GetComponent<UILabel>();
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		blockBtn = null;
		icon = null;
		nameLb = null;
		contentLb = null;
		noteLb = null;
	}

	protected override void OnShow()
	{
		base.OnShow();
		UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
		if (m_data is SinginAwardVo)
		{
			SinginAwardVo vo = m_data as SinginAwardVo;
			if (vo.type == 1)
			{
				icon.spriteName = "q-douzi";
				nameLb.text = "金豆";
				// The bracketed hex codes and [-] are inline color markup for UILabel, so the
				// "obtain from" part is drawn in a second color.
				noteLb.text = "[439B9E]获取途径：[EB5E75]比赛结算、开启宝箱[-]可获得[-]";
				contentLb.text = "刻在魔法之书上蕴含能量的秘果，隐藏在炽热的撒哈拉沙漠里。在点赞、补签里要用到它。";
			}
			else
			{
				icon.spriteName = "q-ppt";
				nameLb.text = "泡泡糖";
				noteLb.text = "[439B9E]获取途径：[EB5E75]分享并邀请新玩家、赛季结算[-]可获得[-]";
				contentLb.text = "天然浇灌的杰作，媲比绚丽彩虹的糖果，是幸运的象征。在魔法屋里兑换部分皮肤、挂件和炸弹等都需要它。";
			}
		} 
	}

	protected override void OnHide()
	{
		base.OnHide();
		UIEventListener.Get(blockBtn, true).onClick = null;
	}


	GameObject blockBtn;
	UISprite icon;
	UILabel nameLb;
	UILabel contentLb;
	UILabel noteLb;
}
