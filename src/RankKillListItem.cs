/*
 * A kill-ranking row that keeps the fans row's layout and data handling and changes only the
 * analytics event sent on click before the user's personal center opens.
 */
using UnityEngine;

/// <summary>
/// 实战排行榜单项
/// </summary>
public class RankKillListItem : RankFansListItem
{
    public RankKillListItem() : base() { }

    public RankKillListItem(GameObject obj) : base(obj) { }

    protected override void OnClick(GameObject go)
    {
        /// <summary>
        /// ranklist_10_01    实战胜场周榜 切换用户
        /// </summary>
        Umeng.Analytics.Event("ranklist_10_01");
        UIManager.Instance.CloseUI(GamePanelResName.RankPanel);
        RankBaseVo rankVo = data as RankBaseVo;
        UIManager.Instance.ShowUI(GamePanelResName.PersonalCenterPanel, rankVo.uid);
    }
}
