/*
 * One row of a kill ranking. InitView finds its labels, icon and sex marks by name and activates
 * the row object. FillData writes the rank, the name and the recent and total kill counts into
 * them.
 */
using LitJson;
using UnityEngine;
class KillRankItem : UIBaseView
{
    UILabel rank;
    UISprite playerIcon;
    GameObject femaleIcon;
    GameObject maleIcon;
    UILabel playerName;
    UILabel recentlyKill;
    UILabel totalKill;

    protected override void InitView()
    {
        base.InitView();
        rank = _opLogicBase.GetComponent<UILabel>("rank");
        playerIcon = _opLogicBase.GetComponent<UISprite>("playerIcon");
        femaleIcon = _opLogicBase.GetGameObject("femaleIcon");
        maleIcon = _opLogicBase.GetGameObject("maleIcon");
        playerName = _opLogicBase.GetComponent<UILabel>("playerName");
        recentlyKill = _opLogicBase.GetComponent<UILabel>("recentlyKill");
        totalKill = _opLogicBase.GetComponent<UILabel>("totalKill");
        DisplayObject.SetActive(true);
    }

    public void FillData(uint rank, int icon, uint sex, string name, uint recentlyKill, uint totalKill)
    {
        this.rank.text = rank.ToString();

        // Icon values 0 and 1 both use the first name; larger values step through the list and
        // wrap at its end.
        playerIcon.spriteName = CommonValue.randomIconNames[icon == 0 ? 0 : (icon - 1) % CommonValue.randomIconNames.Length];
        // Only sex 1 or 0 shows a mark; any other value hides both.
        femaleIcon.SetActive(sex == 1);
        maleIcon.SetActive(sex == 0);

        playerName.text = name;
        this.recentlyKill.text = recentlyKill.ToString();
        this.totalKill.text = totalKill.ToString();
    }
}
