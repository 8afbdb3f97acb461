/*
 * Sends a player to pick up a prop. DoCheck holds control while CanGetProp is set, and otherwise
 * polls DoCheckCanGetProp every half second. OnBegin navigates to a random entry of
 * GetPropTargets, or clears the flag when that list is empty. Update ends the run by clearing
 * CanGetProp as soon as the prop is gone, dead or no longer in SceneMgr.Props, or when the
 * navigation child reports the move finished.
 */
using System;
using UnityEngine;

public class BHTreeGetPropSeletor : BHTreeSelectorBase
{
    private Prop target;
    private float HasPropBroadcastInterval;
    private float HasPropBroadcastTimeRemaining;
    public BHTreeGetPropSeletor(Fighter fighter) : base(fighter)
    {
        this.selectorType = BHTreeSelectorType.GetProp;
        this.HasPropBroadcastInterval = 0.5f;
        this.HasPropBroadcastTimeRemaining = HasPropBroadcastInterval;
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNavSequence(fighter));
    }

    public override BHTreeSelectorBase DoCheck()
    {
        if (fighter.BHTreeData.CanGetProp)
        {
            return this;
        }

        this.HasPropBroadcastTimeRemaining -= Time.deltaTime;
        if (this.HasPropBroadcastTimeRemaining <= 0)
        {
            this.HasPropBroadcastTimeRemaining = HasPropBroadcastInterval;
            // A true result claims control at once; otherwise the check waits another half second.
            if (player.BHTreeData.DoCheckCanGetProp())
            {
                return this;
            }
        }

        return base.DoCheck();
    }

    public override void OnBegin()
    {
        if (player.BHTreeData.GetPropTargets.Count > 0)
        {
            // Next's upper bound is exclusive, so any index from 0 to Count-1 can be chosen.
            int index = player.PlayerRandom.Next(0, player.BHTreeData.GetPropTargets.Count);
            target = fighter.BHTreeData.GetPropTargets[index];
            player.BHTreeData.StartNav(target.position);
            currSequence = childs[0] as BHTreeSquenceBase;
            currSequence.OnBegin();
            base.OnBegin();
        }
        else
        {
            player.BHTreeData.CanGetProp = false;
        }
    }

    public override void Update()
    {
        base.Update();
        if (currSequence != null)
        {
            currSequence.Update();
            // The null, alive and Props membership checks keep a removed prop from holding the
            // player on a stale target.
            if (target == null || !target.m_blIsAlive || !Singleton<SceneMgr>.Instance.Props.Contains(target) || (currSequence as BHTreeNavSequence).CheckMoveEnd())
            {
                player.BHTreeData.CanGetProp = false;
            }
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
