/*
 * Picks random reachable cells near the player and walks there. A non-null target keeps the
 * selector in control. Otherwise DoCheck, twice a second, lists standable cells around the
 * player's cell and drops the player's own cell. It draws up to three random candidates that have
 * a complete navmesh path, keeps only those and picks one. OnBegin starts navigation to that cell.
 * Update clears target when the navigation child reports the move ended, letting a later check
 * choose a new point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BHTreePatrolSeletor : BHTreeSelectorBase
{
    private NavMeshHit nmh;
    private GridCell target;
    private float doCheckInterval;
    private float doCheckTimeRemaining;
    private List<GridCell> walkableRange;
    public BHTreePatrolSeletor(Fighter fighter) : base(fighter)
    {
        this.selectorType = BHTreeSelectorType.Patrol;
        doCheckInterval = 0.5f;
        doCheckTimeRemaining = doCheckInterval;
        walkableRange = new List<GridCell>(343);
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNavSequence(fighter));
    }


    public override BHTreeSelectorBase DoCheck()
    {
        if (target != null)
        {
            return this;
        }
        this.doCheckTimeRemaining -= Time.deltaTime;
        if (this.doCheckTimeRemaining <= 0)
        {
            this.doCheckTimeRemaining = doCheckInterval;

            Singleton<SceneInterface>.Instance.GetStandRange(Singleton<SceneInterface>.Instance.CellPosToVector3(player.DataModel.CellX, player.DataModel.CellZ), walkableRange, CommonValue.AIWalkRange, false, true);
            // Staying put is not a patrol move, so the current cell is removed.
            walkableRange.Remove(new GridCell((byte)player.DataModel.CellX, (byte)player.DataModel.CellZ));
            List<int> indexList = new List<int>();
            while (indexList.Count < 3 && walkableRange.Count != 0)
            {
                int randomIndex = player.PlayerRandom.Next(0, walkableRange.Count);
                Vector3 pos = Singleton<SceneInterface>.Instance.CellPosToVector3(walkableRange[randomIndex].X, walkableRange[randomIndex].Z);
                NavMeshPath newPath = new NavMeshPath();
                // Candidates whose path cannot be calculated or is not complete are removed from
                // the pool. The loop stops at three picks or an empty pool.
                if ((NavMesh.SamplePosition(pos, out nmh, CommonValue.SamplePositionDistance, -1) && !player.NavMeshAgent.CalculatePath(nmh.position, newPath))
                    || newPath.status != NavMeshPathStatus.PathComplete)
                {
                    walkableRange.RemoveAt(randomIndex);
                    // Recorded indices above the removed slot shift down by one; with indexList
                    // [5] and removal at 2, it becomes [4].
                    for (int k = 0; k < indexList.Count; ++k)
                    {
                        if (indexList[k] > randomIndex)
                        {
                            indexList[k]--;
                        }
                    }
                }
                else
                {
                    // The same index can be drawn twice, so fewer than three distinct cells may
                    // survive.
                    indexList.Add(randomIndex);
                }
            }

            // Walking backwards keeps RemoveAt from shifting indices not yet tested, so only the
            // drawn cells remain.
            for (int i = walkableRange.Count - 1; i >= 0; --i)
            {
                if (!indexList.Contains(i))
                {
                    walkableRange.RemoveAt(i);
                }
            }

            if (walkableRange.Count > 0)
            {
                target = walkableRange[player.PlayerRandom.Next(0, walkableRange.Count)];
                return this;
            }
        }

        return base.DoCheck();
    }

    public override void OnBegin()
    {
        player.BHTreeData.StartNav(Singleton<SceneInterface>.Instance.CellPosToVector3(target.X, target.Z));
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
            if ((currSequence as BHTreeNavSequence).CheckMoveEnd())
            {
                // Clearing target releases the selector. The timer was not advanced while target
                // was set, so the next choice waits about half a second.
                target = null;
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
