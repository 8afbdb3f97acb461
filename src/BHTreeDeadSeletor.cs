/*
 * Chosen once BHTreeData.KillerID is positive; on begin it runs base setup, then reports the death
 * to the Player with the killer's ID.
 */
using UnityEngine;

public class BHTreeDeadSeletor : BHTreeSelectorBase
{
    public BHTreeDeadSeletor(Fighter fighter)
        : base(fighter)
    {

        selectorType = BHTreeSelectorType.Death;
    }

    public override BHTreeSelectorBase DoCheck()
    {
        if (fighter.BHTreeData.KillerID > 0)
        {
            return this;
        }
        return base.DoCheck();
    }

    public override void OnBegin()
    {
        base.OnBegin();
        (fighter as Player).OnDeath(fighter.BHTreeData.KillerID);
    }
}
