/*
 * Claims control while BHTreeData.IsNavigating is set. It adds no child sequence, so its begin,
 * update and end only run the base node bookkeeping.
 */
using UnityEngine;

public class BHTreeNavSeletor : BHTreeSelectorBase
{
    public BHTreeNavSeletor(Fighter fighter) : base(fighter)
    {
        this.selectorType = BHTreeSelectorType.NavToDestination;
    }

    public override BHTreeSelectorBase DoCheck()
    {
        if (player.BHTreeData.IsNavigating)
        {
            return this;
        }
        return base.DoCheck();
    }

    public override void OnBegin()
    {
        base.OnBegin();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void OnEnd()
    {
        base.OnEnd();
    }
}
