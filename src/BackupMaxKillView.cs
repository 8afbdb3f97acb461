/*
 * Shows the current hero's KillCount as a tens sprite and a ones sprite. The tens digit is count /
 * 10 clamped to 9 and the ones digit is count % 10. The tens sprite is hidden when it would be 0,
 * so 7 appears as a single digit.
 */
using UnityEngine;

public class BackupMaxKillView : UIBaseView
{
    UISprite killCount10;
    UISprite killCount1;
    protected override void InitView()
    {
        base.InitView();
        killCount10 = _opLogicBase.GetGameObject("killCount10").GetComponent<UISprite>();
        killCount1 = _opLogicBase.GetGameObject("killCount1").GetComponent<UISprite>();

    }

    public override void Show(object arg = null)
    {
        base.Show(arg);

        // Throws unless arg is an int[] of at least two values, even though the displayed count
        // comes from PlayerMgr.
        int oldc = ((int[])arg)[0];
        int newc = ((int[])arg)[1];


        int killCount = Singleton<PlayerMgr>.Instance.CurHero.DataModel.KillCount;
        int curKillCount10 = killCount / 10;
        string sprite10Name = CommonValue.numSpName[curKillCount10 > 9 ? 9 : curKillCount10];
        int curKillCount1 = killCount % 10;
        string sprite1Name = CommonValue.numSpName[curKillCount1];

        if (curKillCount10 == 0)
        {
            killCount10.gameObject.SetActive(false);
        }
        else
        {
            killCount10.gameObject.SetActive(true);
        }
        killCount10.spriteName = sprite10Name;
        killCount1.spriteName = sprite1Name;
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
