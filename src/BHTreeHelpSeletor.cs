/*
 * Takes over while the player is dying. It plays the struggle action and turns the model to 180
 * degrees of yaw. When the player holds a Needle prop with a count above zero, it also runs the
 * needle child, which casts the pick-up skill after a delay; without a needle only the pose is
 * set.
 */
using UnityEngine;

public class BHTreeHelpSeletor : BHTreeSelectorBase
{
    public BHTreeHelpSeletor(Fighter fighter) : base(fighter)
    {
        this.selectorType = BHTreeSelectorType.Help;
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNeedleSequence(player));
    }

    public override BHTreeSelectorBase DoCheck()
    {
        // This selector is ranked above control and skill in the manager, so a dying player
        // ignores them.
        if (player.DataModel.IsDying)
        {
            return this;
        }

        return base.DoCheck();
    }

    public override void OnBegin()
    {
        fighter.PlayAction("struggle");
        fighter.modelContainerTF.eulerAngles = new Vector3(0f, 180f, 0f);

        if (player.DataModel.PropSkillType == PropSkillType.Needle && player.DataModel.PropNum > 0)
        {
            currSequence = childs[0] as BHTreeSquenceBase;
            currSequence.OnBegin();
            base.OnBegin();
        }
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
