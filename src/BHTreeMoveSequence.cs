/*
 * Moves the fighter a step along BHTreeData.NormalMoveDir through Player.DoSimpleMove on every
 * Update; the cast assumes the fighter is a Player.
 */
using UnityEngine;

public class BHTreeMoveSequence : BHTreeSquenceBase
{
    public BHTreeMoveSequence(Fighter fighter) : base(fighter)
    {

    }

    public override void OnBegin()
    {
        base.OnBegin();
    }

    public override void Update()
    {
        base.Update();
        DoClientMove();
    }

    public void DoClientMove()
    {
        (_fighter as Player).DoSimpleMove(_fighter.BHTreeData.NormalMoveDir);
    }

    public override void OnEnd()
    {
        base.OnEnd();
    }
}
