/*
 * Runs free directional movement while BHTreeData.IsMoving is set. OnBegin plays the run action
 * and starts the move child. Each Update steps that child, so the player walks along NormalMoveDir
 * until the flag clears or a higher-priority selector takes over.
 */
using UnityEngine;

public class BHTreeMoveSeletor : BHTreeSelectorBase
{
    public BHTreeMoveSeletor(Fighter fighter) : base(fighter)
    {
        this.selectorType = BHTreeSelectorType.Move;
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeMoveSequence(fighter));
    }

    public override BHTreeSelectorBase DoCheck()
    {
        if (fighter.BHTreeData.IsMoving)
        {
            return this;
        }

        return base.DoCheck();
    }

    public override void OnBegin()
    {
        fighter.PlayAction("run");
        currSequence = childs[0] as BHTreeSquenceBase;
        currSequence.OnBegin();
        base.OnBegin();
    }

    public override void Update()
    {
        base.Update();
        if (currSequence != null)
        {
            currSequence.Update();
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();
        if (currSequence != null)
        {
            currSequence.OnEnd();
        }
    }
}
