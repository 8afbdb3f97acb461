/*
 * A UI item that turns a total star count into a rank display. MathUtil.GetLevel yields a level
 * number and a LevelConfig, whose icon and name are shown, and a row of star items is switched on
 * and filled to match. The child paths of the star label and the star list are set through the
 * constructor and resolved in OnConfig. When levelLb is assigned, the rank name and the level text
 * go to two separate labels; otherwise both go into the star label.
 */
using UnityEngine;

public class LevelInfoBox : UIBaseItem
{
    string starUIName;
    string listUIName;
    UISprite levelIcon;
    UILabel starLb;
    UIGridItemList<UIBaseItem> itemList;
    UITable levelTable;
    UILabel _levelLb;


    public LevelInfoBox(GameObject go, string starUIName = "tableBox/0Label", string listUIName = "tableBox/itemList")
    {
        this.starUIName = starUIName;
        this.listUIName = listUIName;
        gameObject = go;
    }

    public UILabel levelLb
    {
        get { return _levelLb; }
        set { _levelLb = value; }
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        levelIcon = gameObject.GetComponent<UISprite>();
        starLb = GetChild(starUIName).GetComponent<UILabel>();
        itemList = new UIGridItemList<UIBaseItem>(GetChild(listUIName));
        levelTable = GetChild("tableBox").GetComponent<UITable>();
    }

    protected override void OnDispose()
    {
        itemList.Dispose();
        base.OnDispose();
        levelIcon = null;
        starLb = null;
        itemList = null;
        levelTable = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        // The data object must be a boxed int holding the total star count.
        SetTotalStar((int)data);
    }

    public void SetTotalStar(int total)
    {
        uint level;
        uint star;
        LevelConfig levelVo;
        MathUtil.GetLevel((uint)total, out star, out level, out levelVo);
        int i = (int)level;
        int starNum = (int)levelVo.Stars;
        levelIcon.spriteName = levelVo.Icon;
        string levelsStr = string.Empty;
        if (!itemList.isActived)
        {
            itemList.SetActive(true);
        }
        // When the config asks for more stars than the list has slots, the display collapses to a
        // single item and the level is written as text instead.
        if (starNum > itemList.Count)
        {
            starNum = 1;
            levelsStr = i.ToString();
        }
        if (levelLb == null)
        {
            starLb.text = string.Format("{0} {1}", levelVo.Name, levelsStr);
        }
        else
        {
            levelLb.text = levelVo.Name;
            starLb.text = levelsStr;
        }
        for (int j = 0; j < itemList.Count; j++)
        {
            UIBaseItem item = itemList.GetItemAt(j);
            GameObject icon = item.GetChild("icon");
            // Item j is filled when j < level and visible when j < starNum. For example, level 2
            // with 3 stars shows three items, the first two filled.
            icon.SetActive(j < i);
            item.SetActive(j < starNum);
        }
        // Lays out the table again after items have been shown or hidden.
        levelTable.Reposition();
    }
}
