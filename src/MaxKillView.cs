/*
 * Shows the kill tag and a two-digit kill counter built from number sprites. The count is the
 * current hero's kill count, read at the moment Show runs; Hide hides both again.
 */
using UnityEngine;

public class MaxKillView : UIBaseView
{
    GameObject killTag;
    GameObject killcount;
    UISprite killCount10;
    UISprite killCount1;

    protected override void InitView()
    {
        base.InitView();
        killTag = _opLogicBase.GetGameObject("killTag");
        killcount = _opLogicBase.GetGameObject("killcount");
        killCount10 = _opLogicBase.GetGameObject("killCount10").GetComponent<UISprite>();
        killCount1 = _opLogicBase.GetGameObject("killCount1").GetComponent<UISprite>();
     
       
    }

    public override void Show(object arg = null)
    {
        base.Show(arg);

        // Show expects arg to be an int array with at least two entries; anything else fails here
        // or on the next line.
        int[] represent = arg as int[];
        int killCountDurationNum = represent[0];
        int killCountSwitchNum = represent[1];
        killTag.SetActive(true);
        killcount.gameObject.SetActive(true);

        //动态换图
        int playerKillCount = Singleton<PlayerMgr>.Instance.CurHero.DataModel.KillCount;
        //头部位
        int num10 = playerKillCount / 10; 
        // The tens digit is capped at 9, so 123 kills gives num10 of 12, which shows the 9 sprite,
        // and a ones digit of 3. numSpName must therefore hold at least ten names.
        string spriteName10 = CommonValue.numSpName[num10 > 9 ? 9 : num10]; 
        //尾数
        int num1 = playerKillCount % 10;
        string spriteName1 = CommonValue.numSpName[num1];
        // Below ten kills the tens sprite is hidden, so a count of 7 shows a single digit.
        if (num10 == 0)
        {
            killCount10.gameObject.SetActive(false);
        }
        else
        {
            killCount10.gameObject.SetActive(true);
        }
        killCount10.spriteName = spriteName10;
        killCount1.spriteName = spriteName1;



    }

  
    public override void Hide(object arg = null)
    {
        base.Hide(arg);
        killTag.SetActive(false);
        killcount.gameObject.SetActive(false);
    }
    protected override void AddEvent()
    {
       
    }

    protected override void RemoveEvent()
    {
      
    }

}
