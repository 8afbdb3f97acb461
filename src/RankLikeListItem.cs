/*
 * A ranking row that reuses the fans row's layout and data handling and changes only OnClick,
 * which sends its own analytics event, closes the rank panel and opens the clicked user's personal
 * center.
 */
using UnityEngine;

/// <summary>
/// 主播排行榜单项
/// </summary>
public class RankLikeListItem : RankFansListItem
{
    public RankLikeListItem() : base() { }

    public RankLikeListItem(GameObject obj) : base(obj) { }

    protected override void OnClick(GameObject go)
    {
        /// <summary>
        /// ranklist_10_01    主播榜周榜 切换用户
        /// </summary>
        Umeng.Analytics.Event("ranklist_10_01");
        UIManager.Instance.CloseUI(GamePanelResName.RankPanel);
        RankBaseVo rankVo = data as RankBaseVo;
        UIManager.Instance.ShowUI(GamePanelResName.PersonalCenterPanel, rankVo.uid);
    }
}
