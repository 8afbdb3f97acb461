/*
 * Fetches and lists the grade ranking. Show clears old rows and sends a TCP request, and the
 * answer arrives as a "GetRank" event. Its S2C25002 payload becomes one DuanWeiRankItem per entry,
 * each bound to a copy of the row prefab placed under the grid. Hide, Show and every new result
 * dispose the current rows, so the items list holds only the latest set.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// One ranking row. InitView looks up its widgets by name and activates the row object; FillData
/// then writes one entry into them.
/// </summary>
class DuanWeiRankItem : UIBaseView
{
    UILabel rank;
    UISprite playerIcon;
    GameObject femaleIcon;
    GameObject maleIcon;
    UILabel playerName;
    UISprite duanWeiIcon;
    UILabel duanWeiname;
    UILabel starCount;

    protected override void InitView()
    {
        base.InitView();
        rank = _opLogicBase.GetComponent<UILabel>("rank");
        playerIcon = _opLogicBase.GetComponent<UISprite>("playerIcon");
        femaleIcon = _opLogicBase.GetGameObject("femaleIcon");
        maleIcon = _opLogicBase.GetGameObject("maleIcon");
        playerName = _opLogicBase.GetComponent<UILabel>("playerName");
        duanWeiIcon = _opLogicBase.GetComponent<UISprite>("duanWeiIcon");
        duanWeiname = _opLogicBase.GetComponent<UILabel>("duanWeiname");
        starCount = _opLogicBase.GetComponent<UILabel>("starCount");
        DisplayObject.SetActive(true);
    }

    public void FillData(uint rank, int icon, uint sex, string name, uint totalStar)
    {
        this.rank.text = rank.ToString();

        // Icon 0 and icon 1 both map to index 0, and higher values count on from there and wrap;
        // with six names, icon 8 gives (8 - 1) % 6 = 1.
        playerIcon.spriteName = CommonValue.randomIconNames[icon == 0 ? 0 : (icon - 1) % CommonValue.randomIconNames.Length];
        // Sex 1 shows the female mark and 0 the male mark; any other value hides both.
        femaleIcon.SetActive(sex == 1);
        maleIcon.SetActive(sex == 0);

        playerName.text = name;

        LevelConfig levelConfig;
        uint major, minor;
        // Total stars are converted into a level config that supplies the icon and name; only the
        // minor part is shown as the star count.
        MathUtil.GetLevel(totalStar, out major, out minor, out levelConfig);
        duanWeiIcon.spriteName = levelConfig.Icon;
        duanWeiname.text = levelConfig.Name;

        starCount.text = minor.ToString();
    }
}

public class DuanWeiRankView : UIBaseView
{

    GameObject rankItemPrefab;
    UIGrid rankItemGrid;
    UIScrollView scrollView;

    List<DuanWeiRankItem> items;
    GameObject rankItemTG3;
    protected override void InitView()
    {
        base.InitView();

        rankItemPrefab = _opLogicBase.GetGameObject("duanWeiSrollItemProp");
        rankItemGrid = _opLogicBase.GetComponent<UIGrid>("duanWeiGrid");
        scrollView = _opLogicBase.GetComponent<UIScrollView>("duanWeiScrollView");

        items = new List<DuanWeiRankItem>();
        rankItemTG3 = _opLogicBase.GetGameObject("rankItem3");
    }

    public override void Show(object arg = null)
    {
        base.Show(arg);

        ClearAllRankItem();
        NetworkUpdater.Instance.TcpReqGradeTop();
    }

    public override void Hide(object arg = null)
    {
        base.Hide(arg);

        ClearAllRankItem();
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        Singleton<EventManager>.Instance.AddEventListener("GetRank", OnGetRankEventHandler);
    }

    protected override void RemoveEvent()
    {
        base.RemoveEvent();
        Singleton<EventManager>.Instance.RemoveEventListener("GetRank", OnGetRankEventHandler);
    }

    void OnGetRankEventHandler(object sender, System.EventArgs e)
    {
        // Other results raised on the shared "GetRank" event are ignored.
        if (e is S2CEventArgs && (e as S2CEventArgs).Result is S2C25002)
        {
            S2C25002 s = (e as S2CEventArgs).Result as S2C25002;
            OnRankDataBack(s.grandRanks);

        }
    }

    void OnRankDataBack(List<_GradeRank> grandRanks)
    {
        // Clearing again drops the rows from any earlier response before rebuilding.
        ClearAllRankItem();
        for (int i = 0; i < grandRanks.Count; i++)
        {
            DuanWeiRankItem item = new DuanWeiRankItem();
            // Each row is a copy of the prefab parented to the grid, then wrapped by the item view
            // and filled.
            GameObject go = NGUITools.AddChild(rankItemGrid.gameObject, rankItemPrefab);
            item.SetDisplayObject(go);
            item.FillData(grandRanks[i].rank, (int)grandRanks[i].head, grandRanks[i].sex, grandRanks[i].username, grandRanks[i].star);
            items.Add(item);
        }

        scrollView.ResetPosition();
        rankItemGrid.Reposition();
    }

    void ClearAllRankItem()
    {
        // Walks backward so RemoveAt does not shift entries that are still to be disposed.
        for (int i = items.Count - 1; i >= 0; i--)
        {
            items[i].Dispose();
            items.RemoveAt(i);
        }
        items.Clear();
    }
}
