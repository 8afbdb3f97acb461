/// <summary>
/// Displays the current hero's MaxContinuousKillCount as two digit sprites. Show reads the count
/// from PlayerMgr, not from its argument, and splits it into tens and ones. It looks up the
/// matching names in CommonValue.numSpName and hides the tens sprite for counts under 10.
/// </summary>
public class BackupContinuousKillView : UIBaseView
{
    UISprite continuousKillCount10;
    UISprite continuousKillCount1;
    protected override void InitView()
    {
        base.InitView();
        continuousKillCount10 = _opLogicBase.GetGameObject("backupContinuousKillCount10").GetComponent<UISprite>();
        continuousKillCount1 = _opLogicBase.GetGameObject("backupContinuousKillCount1").GetComponent<UISprite>();
    }

    public override void Show(object arg = null)
    {
        base.Show(arg);

        // Show requires arg to be an int[] with at least two entries; null or a shorter array
        // throws before any sprite is set.
        int oldc = ((int[])arg)[0];
        int newc = ((int[])arg)[1];


        int continuousKillCount = Singleton<PlayerMgr>.Instance.CurHero.DataModel.MaxContinuousKillCount;
        int curContinuousKillCount10 = continuousKillCount / 10;
        // The tens index is clamped to 9, so a count of 123 gives 12, clamped to 9, with ones 3,
        // and shows as 93.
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
    }

    protected override void AddEvent()
    {
    }

    protected override void RemoveEvent()
    {
    }
}
