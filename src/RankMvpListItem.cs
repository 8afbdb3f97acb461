/*
 * An MVP ranking row that inherits the fans row's layout and data handling; clicking it sends the
 * MVP analytics event, closes the rank panel and opens the user's personal center.
 */
using UnityEngine;

public class RankMvpListItem : RankFansListItem
{
    public RankMvpListItem() : base() { }

    public RankMvpListItem(GameObject obj) : base(obj) { }

    protected override void OnClick(GameObject go)
    {
        /// <summary>
        /// ranklist_13_01    MVP周榜 切换用户
        /// </summary>
        Umeng.Analytics.Event("ranklist_13_01");
        UIManager.Instance.CloseUI(GamePanelResName.RankPanel);
        RankBaseVo rankVo = data as RankBaseVo;
        UIManager.Instance.ShowUI(GamePanelResName.PersonalCenterPanel, rankVo.uid);
    }
}
