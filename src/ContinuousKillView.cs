/*
 * Shows the current hero's MaxContinuousKillCount as two digit sprites, together with a tag object
 * and a count container. Show turns the tag and container on and then sets the digits, hiding the
 * tens sprite for counts under 10. Hide turns both objects off again after the base hide.
 */
using UnityEngine;

public class ContinuousKillView : UIBaseView
{
    GameObject continuousKillTag;
    GameObject continuousKillCount;
    UISprite continuousKillCount10;
    UISprite continuousKillCount1;


    protected override void InitView()
    {
        base.InitView();
        continuousKillTag = _opLogicBase.GetGameObject("continuousKillTag");
        continuousKillCount = _opLogicBase.GetGameObject("continuousKillCount");
        continuousKillCount10 = _opLogicBase.GetGameObject("continuousKillCount10").GetComponent<UISprite>();
        continuousKillCount1 = _opLogicBase.GetGameObject("continuousKillCount1").GetComponent<UISprite>();
        

    }

    public override void Show(object arg = null)
    {
        base.Show(arg);

        // arg must be an int[] with at least two entries, or the cast or the index throws before
        // anything is shown.
        int oldc = ((int[])arg)[0];
        int newc = ((int[])arg)[1];

        continuousKillTag.SetActive(true);
        // The this. qualifier is required: the local int declared two lines below has the same
        // name, and C# forbids using that simple name earlier in the same block.
        this.continuousKillCount.gameObject.SetActive(true);

        int continuousKillCount = Singleton<PlayerMgr>.Instance.CurHero.DataModel.MaxContinuousKillCount;
        int curContinuousKillCount10 = continuousKillCount / 10;
        // Counts of 100 or more keep 9 as the tens digit, so 250 gives 25, clamped to 9, and ones
        // 0, shown as 90.
        string sprite10Name = CommonValue.numSpName[curContinuousKillCount10 > 9 ? 9 : curContinuousKillCount10];
        int curContinuousKillCount1 = continuousKillCount % 10;
        string sprite1Name = CommonValue.numSpName[curContinuousKillCount1];

        if (curContinuousKillCount10 == 0)
        {
            continuousKillCount10.gameObject.SetActive(false);
        }
        else
        {
            continuousKillCount10.gameObject.SetActive(true);
        }
        continuousKillCount10.spriteName = sprite10Name;
        continuousKillCount1.spriteName = sprite1Name;
    }

    public override void Hide(object arg = null)
    {
        base.Hide(arg);
        continuousKillTag.SetActive(false);
        continuousKillCount.gameObject.SetActive(false);
    }

    protected override void AddEvent()
    {
    }

    protected override void RemoveEvent()
    {
    }
}
