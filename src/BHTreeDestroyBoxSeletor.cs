/*
 * Drives a player toward a nearby destructible fixed NPC and plants a bomb when the trip ends.
 * Every three seconds DoCheck rescans NpcMgr's destroyable list for living entries inside a box
 * around the player's cell. It keeps the walkable ones, picks one at random and raises the shared
 * InDestroying flag. OnBegin snaps the target onto the navmesh and starts the navigation child.
 * Update polls that child, and once CheckMoveEnd reports done it creates a bomb and clears the
 * flag so the manager can move on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BHTreeDestroyBoxSeletor : BHTreeSelectorBase
{
    private float doCheckInterval;
    private float doCheckTimeRemaining;
    private List<FixedNpc> fixedNpcs;
    private int checkWidth;
    private int checkHeight;
    private FixedNpc target;
    private NavMeshHit nmh;

    public BHTreeDestroyBoxSeletor(Fighter fighter) : base(fighter)
    {
        this.selectorType = BHTreeSelectorType.Dodge;
        this.doCheckInterval = 3.0f;
        this.doCheckTimeRemaining = doCheckInterval;
        this.fixedNpcs = new List<FixedNpc>(128);
        checkWidth = 4;
        checkHeight = 3;
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNavSequence(player));
    }

    public override BHTreeSelectorBase DoCheck()
    {
        // While a destroy run is under way, the selector keeps control without rescanning.
        if (player.BHTreeData.InDestroying)
        {
            return this;
        }

        this.doCheckTimeRemaining -= Time.deltaTime;
        if (this.doCheckTimeRemaining <= 0)
        {
            this.doCheckTimeRemaining = doCheckInterval;
            fixedNpcs.Clear();
            for (int i = 0; i < Singleton<NpcMgr>.Instance.CanDestroyFixedNpcs.Count; ++i)
            {
                if (Singleton<NpcMgr>.Instance.CanDestroyFixedNpcs[i].m_blIsAlive && CheckDestroyBoxRange(Singleton<NpcMgr>.Instance.CanDestroyFixedNpcs[i].DataModel.CellX, Singleton<NpcMgr>.Instance.CanDestroyFixedNpcs[i].DataModel.CellZ))
                {
                    fixedNpcs.Add(Singleton<NpcMgr>.Instance.CanDestroyFixedNpcs[i]);
                }
            }
            // SceneInterface narrows the candidate list in place against the agent before the
            // random pick, so an empty result falls through to later selectors.
            Singleton<SceneInterface>.Instance.GetWalkableRange(ref fixedNpcs, player.NavMeshAgent, 3);
            if (fixedNpcs.Count > 0)
            {
                target = fixedNpcs[player.PlayerRandom.Next(0, fixedNpcs.Count)];
                player.BHTreeData.InDestroying = true;
                return this;
            }
        }

        return base.DoCheck();
    }

    /// <summary>
    /// True when the cell lies within checkWidth on X and checkHeight on Z. With the player at
    /// (10,5), a box at (14,8) gives dx 4 and dz 3 and passes, while (15,5) gives dx 5 and fails.
    /// </summary>
    private bool CheckDestroyBoxRange(int x, int z)
    {
        int dx = Mathf.Abs(player.DataModel.CellX - x);
        int dz = Mathf.Abs(player.DataModel.CellZ - z);
        if (dx <= checkWidth && dz <= checkHeight)
        {
            return true;
        }

        return false;
    }

    public override void OnBegin()
    {
        // Sampling uses 2.2 times the usual radius. On failure the flag is dropped and the timer
        // restarts, so the next scan waits a full interval.
        if (NavMesh.SamplePosition(target.position, out nmh, CommonValue.SamplePositionDistance * 2.2f, -1))
        {
            player.BHTreeData.StartNav(nmh.position);
            currSequence = childs[0] as BHTreeSquenceBase;
            currSequence.OnBegin();
            base.OnBegin();
        }
        else
        {
            player.BHTreeData.InDestroying = false;
            this.doCheckTimeRemaining = doCheckInterval;
        }
    }

    public override void Update()
    {
        base.Update();
        if (currSequence != null)
        {
            currSequence.Update();
            // CheckMoveEnd also returns true when navigation stopped, the player is dying or the
            // path broke, so the bomb is placed wherever the move ended.
            if ((currSequence as BHTreeNavSequence).CheckMoveEnd())
            {
                Bomb unused;
                player.CreateBomb(out unused);
                player.BHTreeData.InDestroying = false;
                this.doCheckTimeRemaining = doCheckInterval;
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
