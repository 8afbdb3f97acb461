/*
 * Claims control as soon as BattleDataModel reports the battle over. Being first in the manager
 * list, it then overrides every other selector and does nothing beyond base bookkeeping.
 */
using UnityEngine;

public class BHTreeStopSeletor : BHTreeSelectorBase
{
    public BHTreeStopSeletor(Fighter fighter) : base(fighter)
    {
        this.selectorType = BHTreeSelectorType.Idle;
    }

    public override BHTreeSelectorBase DoCheck()
    {
        if (Singleton<BattleDataModel>.Instance.IsOver)
        {
            return this;
        }
        return base.DoCheck();
    }

    public override void OnBegin()
    {
        base.OnBegin();
    }
}
