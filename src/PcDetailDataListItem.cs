/*
 * Renders one name/value row of the personal center from a PcBaseVo. Only the child named "item
 * (2)" gets the level widgets (icon, labels and star list). For that row, a vo of type 2 is drawn
 * as a level with stars instead of text; other rows and types show the value string. The icon and
 * star list positions are recorded once in OnConfig, so every SetData lays them out from the same
 * base.
 */
using UnityEngine;

/// <summary>
/// 个人中心属性
/// </summary>
public class PcDetailDataListItem : UIBaseItem
{
	protected UILabel label;
	protected UILabel valueLb;
    protected UISprite levelIcon;
    protected UILabel levelNameLb;
    protected UILabel levelLb;
    protected UIGridItemList<UIBaseItem> itemList;
    protected Vector3 itemListPos;
    protected Vector3 levelIconPos;

    public PcDetailDataListItem()
    {
    }

	public PcDetailDataListItem(GameObject obj) : base(obj)
	{
	}

	protected override void OnConfig()
	{
		base.OnConfig();

        // On every other row the level widgets stay null, and SetData tests levelIcon for null to
        // tell the two kinds of row apart.
        if (gameObject.name == "item (2)")
        {
            levelIcon = GetChild("levelIcon").GetComponent<UISprite>();
            levelNameLb = GetChild("levelIcon/Label").GetComponent<UILabel>();
            levelLb = GetChild("levelIcon/levelLb").GetComponent<UILabel>();
            itemList = new UIGridItemList<UIBaseItem>(GetChild("levelIcon/itemList"));

            // The base positions are captured before any shift, so repeated SetData calls don't
            // accumulate offsets.
            levelIconPos = levelIcon.gameObject.transform.localPosition;
            itemListPos = itemList.gameObject.transform.localPosition;
            
            levelIcon.gameObject.SetActive(false);
        }

        label = GetChild("Label").GetComponent<UILabel>();
        
        valueLb = GetChild("valueLb").GetComponent<UILabel>();

        label.text = string.Empty;
        valueLb.text = string.Empty;
    }

	public override void SetData(object data)
	{
		base.SetData(data);

		if (data is PcBaseVo)
		{
			PcBaseVo vo = (PcBaseVo)data;

			label.text = vo.name;
            //2 level
            if (vo.type == 2)
            {
                //是否显示level
                if (levelIcon != null)
                {
                    valueLb.text = string.Empty;

                    levelIcon.gameObject.SetActive(true);

                    LevelConfig config;
                    uint total;
                    uint lv;
                    // vo.value must parse as uint; GetLevel fills total, lv and the config holding
                    // icon, name and star count.
                    MathUtil.GetLevel(uint.Parse(vo.value), out total, out lv, out config);
                    levelIcon.spriteName = config.Icon;
                    levelNameLb.text = config.Name;

                    //是否需要换行
                    int iStars = (int) config.Stars;
                    // With more than 7 stars, one slot is shown and the level number moves into
                    // levelLb, with the star list shifted right by a width estimate. For example,
                    // lv 12 with fontSize 20 gives round(2*20*0.65) = 26.
                    if (iStars > 7)
                    {
                        iStars = 1;
                        levelLb.text = lv.ToString();

                        Vector3 v = Vector3.zero;
                        v.x = Mathf.Round(levelLb.text.Length * levelLb.fontSize * 0.65f);
                        itemList.gameObject.transform.localPosition = itemListPos + v;
                        levelIcon.gameObject.transform.localPosition = levelIconPos + new Vector3(100, 0, 0);
                    }
                    else
                    {
                        levelLb.text = string.Empty;
                        itemList.gameObject.transform.localPosition = itemListPos;
                        Vector3 v = Vector3.zero;
                        // Otherwise the icon shifts right by the unused slots: with 10 slots, 5
                        // stars and cellWidth 30, x = (10-5)*30 = 150.
                        v.x = (itemList.Count - iStars) * itemList.uiGrid.cellWidth;
                        levelIcon.gameObject.transform.localPosition = levelIconPos + v;
                    }

                    for(int i = 0; i < itemList.Count; i++)
                    {
                        UIBaseItem item = itemList.GetItemAt(i);
                        // Slots below iStars are shown, and within those the icon child is lit
                        // only for indices below lv.
                        item.SetActive(i < iStars);
                        if (item.isActived)
                        {
                            GameObject go = item.GetChild("icon");
                            go.SetActive(i < lv);
                        }
                    }                    
                }
                else
                {
                    valueLb.text = vo.value;
                }
            }
            else
            {
                valueLb.text = vo.value;

                if (levelIcon != null)
                {
                    levelIcon.gameObject.SetActive(false);
                }
            }
		}
		else
		{
			// Any data that is not a PcBaseVo hides the whole row.
			SetActive(false);
		}
	}
}
