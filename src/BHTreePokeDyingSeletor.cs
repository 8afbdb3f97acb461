/*
 * Sends a player toward a dying player. DoCheck keeps control while CanPokeDying is set, and
 * otherwise polls DoCheckCanPokeDying every half second. OnBegin navigates to a random entry of
 * PokeDyingTargets, or clears the flag when none exist. Update clears CanPokeDying once the target
 * is gone or no longer dying, or when the navigation child reports the move ended.
 */
using System;
using UnityEngine;

public class BHTreePokeDyingSeletor : BHTreeSelectorBase
{
    private Player target;
    private float DyingBroadcastInterval;
    private float DyingBroadcastTimeRemaining;
    public BHTreePokeDyingSeletor(Fighter fighter) : base(fighter)
    {
        this.selectorType = BHTreeSelectorType.PokeDying;
        this.DyingBroadcastInterval = 0.5f;
        this.DyingBroadcastTimeRemaining = DyingBroadcastInterval;
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNavSequence(player));
    }

    public override BHTreeSelectorBase DoCheck()
    {
        if (player.BHTreeData.CanPokeDying)
        {
            return this;
        }

        this.DyingBroadcastTimeRemaining -= Time.deltaTime;
        if (this.DyingBroadcastTimeRemaining <= 0)
        {
            this.DyingBroadcastTimeRemaining = DyingBroadcastInterval;
            if (player.BHTreeData.DoCheckCanPokeDying())
            {
                return this;
            }
        }

        return base.DoCheck();
    }

    public override void OnBegin()
    {
        if (player.BHTreeData.PokeDyingTargets.Count > 0)
        {
            // Next's upper bound is exclusive, so every listed target can be chosen.
            int index = player.PlayerRandom.Next(0, player.BHTreeData.PokeDyingTargets.Count);
            target = player.BHTreeData.PokeDyingTargets[index];
            player.BHTreeData.StartNav(target.position);
            currSequence = childs[0] as BHTreeSquenceBase;
            currSequence.OnBegin();
            base.OnBegin();
        }
        else
        {
            player.BHTreeData.CanPokeDying = false;
        }
    }

    public override void Update()
    {
        base.Update();
        if (currSequence != null)
        {
            currSequence.Update();
            // Navigation aims at the position taken in OnBegin, so a target that moves afterwards
            // is not followed.
            if (target == null || !target.DataModel.IsDying || (currSequence as BHTreeNavSequence).CheckMoveEnd())
            {
                player.BHTreeData.CanPokeDying = false;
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
