/*
 * Holds control while BHTreeData.SkillCfg is set. OnBegin tries CastHeroSkill. On failure it
 * clears the skill data, so the next check releases the selector. On success it arms a FrameTick
 * for SkillActTime that calls OnSkillActionEnd. Update clears the skill as soon as that tick is
 * missing or disabled.
 */
using UnityEngine;

public class BHTreeSkillSelector : BHTreeSelectorBase
{
    private SkillConfig skillCfg;
    public BHTreeSkillSelector(Fighter fighter) : base(fighter)
    {
        this.selectorType = BHTreeSelectorType.Skill;
    }

    public override BHTreeSelectorBase DoCheck()
    {
        if (fighter.BHTreeData.SkillCfg != null)
        {
            return this;
        }

        return null;
    }

    public override void OnBegin()
    {
        if (!(fighter as Player).CastHeroSkill())
        {
            fighter.BHTreeData.SetSkillData(null);
        }
        else
        {
            this.skillCfg = fighter.BHTreeData.SkillCfg;
            this.tick = new FrameTick(skillCfg.SkillActTime, OnSkillActionEnd, false, true);
            base.OnBegin();
        }
    }

    public override void Update()
    {
        base.Update();
        if (tick == null || !tick.Enabled)
        {
            OnSkillActionEnd();
        }
    }

    private void OnSkillActionEnd()
    {
        fighter.BHTreeData.SetSkillData(null);
        this.skillCfg = null;
    }

    public override void OnEnd()
    {
        base.OnEnd();
    }
}
