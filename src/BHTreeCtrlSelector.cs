/*
 * Hands a fighter to external control: chosen whenever BHTreeData.CtrlDataModel is set, it plays
 * the requested action on begin and forwards begin and update to its one move sequence only while
 * BHTreeData.IsMoving is true.
 */
using UnityEngine;

public class BHTreeCtrlSelector : BHTreeSelectorBase
{
    public BHTreeCtrlSelector(Fighter fighter)
        : base(fighter)
    {

        selectorType = BHTreeSelectorType.Ctrl;
    }

    protected override void AddChild()
    {
        base.AddChild();
        this.childs.Add(new BHTreeMoveSequence(fighter));
    }

    public override BHTreeSelectorBase DoCheck()
    {
        if (fighter.BHTreeData.CtrlDataModel != null)
        {
            return this;
        }
        // Returns null rather than the base check, so no other choice is made here.
        return null;
    }

    public override void OnBegin()
    {
        string action = fighter.BHTreeData.CtrlDataModel.m_ctrlAction;
        if (action != null)
        {
            fighter.PlayAction(action);
        }
        if (fighter.BHTreeData.IsMoving)
        {
            childs[0].OnBegin();
        }
        base.OnBegin();
    }

    public override void Update()
    {
        if (fighter.BHTreeData.IsMoving)
        {
            childs[0].Update();
        }
        base.Update();
    }

    public override void OnEnd()
    {
        base.OnEnd();
        // The move sequence is ended even when it was never begun.
        childs[0].OnEnd();
    }
}
