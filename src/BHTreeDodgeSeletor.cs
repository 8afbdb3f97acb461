/*
 * Moves a player off dangerous cells. DoCheck keeps control while the shared InDanger flag is set,
 * and otherwise asks BHTreeData.DoCheckInDager twice a second. OnBegin gathers standable cells
 * within AIWalkRange and discards those in DangerousRangeCache and those SceneInterface rejects as
 * unwalkable. It then navigates to a random survivor through the navigation child. Update clears
 * InDanger when CheckMoveEnd reports the move finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BHTreeDodgeSeletor : BHTreeSelectorBase
{
    private List<GridCell> walkableRange;
    private float InDangerBroadcastInterval;
    private float InDangerBroadcastTimeRemaining;
    public BHTreeDodgeSeletor(Fighter fighter) : base(fighter)
    {
        this.selectorType = BHTreeSelectorType.Dodge;
        this.InDangerBroadcastInterval = 0.5f;
        this.InDangerBroadcastTimeRemaining = InDangerBroadcastInterval;
        // Initial capacity for a 7 by 7 block of cells; the list is reused across dodges.
        this.walkableRange = new List<GridCell>(7 * 7);
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNavSequence(player));
    }

    public override BHTreeSelectorBase DoCheck()
    {
        if (player.BHTreeData.InDanger)
        {
            return this;
        }

        this.InDangerBroadcastTimeRemaining -= Time.deltaTime;
        if (this.InDangerBroadcastTimeRemaining <= 0)
        {
            this.InDangerBroadcastTimeRemaining = InDangerBroadcastInterval;
            if (player.BHTreeData.DoCheckInDager())
            {
                return this;
            }
        }

        return base.DoCheck();
    }

    public override void OnBegin()
    {
        this.walkableRange.Clear();
        Singleton<SceneInterface>.Instance.GetStandRange(player.position, this.walkableRange, CommonValue.AIWalkRange, false, true);
		// The index only advances when nothing was removed, because RemoveAt shifts the next cell
		// into slot i.
		for (int i = 0; i < this.walkableRange.Count;) {
			if (player.BHTreeData.DangerousRangeCache.Contains(this.walkableRange[i])) {
				this.walkableRange.RemoveAt(i);
			}
			else {
				++i;
			}
		}
		Singleton<SceneInterface>.Instance.GetWalkableRange(ref this.walkableRange, player.NavMeshAgent, 3);
        int num = this.walkableRange.Count;
        if (num > 0)
        {
            int index = player.PlayerRandom.Next(0, num);
            GridCell gridCell = this.walkableRange[index];
            player.BHTreeData.StartNav(Singleton<SceneInterface>.Instance.CellPosToVector3(gridCell.X, gridCell.Z));
            currSequence = childs[0] as BHTreeSquenceBase;
            currSequence.OnBegin();
            base.OnBegin();
        }
        else
        {
            // With no safe reachable cell the flag is dropped, so the next manager pass can hand
            // control to a later selector.
            player.BHTreeData.InDanger = false;
        }
    }

    public override void Update()
    {
        base.Update();
        if (currSequence != null)
        {
            currSequence.Update();
            if ((currSequence as BHTreeNavSequence).CheckMoveEnd())
            {
                // Clearing the flag releases the selector on the next DoCheck, unless a fresh
                // danger check succeeds.
                player.BHTreeData.InDanger = false;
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
