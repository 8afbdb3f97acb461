/*
 * Runs a fighter's AI attack: when a timer in DoCheck runs out, the selector places a bomb, picks
 * a random nearby cell outside both the cached danger area and the new bomb's blast, and walks
 * there through its navigation child sequence. BHTreeData.InAttack is the shared latch: DoCheck
 * sets it and then keeps returning this selector while it stays set. Update drives the walk and,
 * each time it ends, places another bomb until the player's bombs on the map reach TotalBallNum,
 * then clears the latch. If no safe cell remains, the latch is cleared without placing a bomb.
 */
using System.Collections.Generic;
using UnityEngine;

public class BHTreeAttackSeletor : BHTreeSelectorBase
{
    /// <summary>
    /// Candidate cells to flee to after placing a bomb; the list is reused and cleared at the start
    /// of every DoCreateBomb call.
    /// </summary>
    private List<GridCell> walkableRange;
    /// <summary>
    /// Cells the bomb about to be placed would hit, including the player's own cell.
    /// </summary>
    private List<GridCell> newBombDangerousRange;

    private float AttackInterval; /**攻击间隔*/
    private float AttackTimeRemaining; /**攻击剩余时间*/

    public BHTreeAttackSeletor(Fighter fighter)
        : base(fighter)
    {
        selectorType = BHTreeSelectorType.Attack;
        // Seconds of Time.deltaTime counted down by DoCheck; with 5 the attack starts roughly
        // every 5 seconds spent outside an attack.
        AttackInterval = 5;
        AttackTimeRemaining = AttackInterval;
        walkableRange = new List<GridCell>(49);
        newBombDangerousRange = new List<GridCell>(13);
    }

    protected override void AddChild()
    {
        base.AddChild();

        // This becomes childs[0], which DoCreateBomb and Update cast to a navigation sequence.
        this.childs.Add(new BHTreeNavSequence(player));
    }

    public override BHTreeSelectorBase DoCheck()
    {
        // The timer is paused during an attack, so the countdown restarts from its current value
        // once InAttack is cleared.
        if (player.BHTreeData.InAttack)
        {
            return this;
        }
        // At 60 frames per second deltaTime is about 0.0167, so the full interval of 5 takes about
        // 300 calls.
        AttackTimeRemaining -= Time.deltaTime;
        if (AttackTimeRemaining <= 0)
        {
            AttackTimeRemaining = AttackInterval;
            player.BHTreeData.InAttack = true;
            return this;
        }
        return base.DoCheck();
    }

    public override void OnBegin()
    {
        DoCreateBomb();
    }

    private void DoCreateBomb()
    {
        walkableRange.Clear();
        SceneInterface.Instance.GetStandRange(player.position, walkableRange, 1, false, true);

        newBombDangerousRange.Clear();
        SceneInterface.Instance.GetBombRange(player.DataModel.BallPower,
         player.DataModel.CellX, player.DataModel.CellZ, ref newBombDangerousRange);

        // The bomb's own cell is added so the player never picks the cell it is standing on as an
        // escape.
        newBombDangerousRange.Add(new GridCell((byte)player.DataModel.CellX, (byte)player.DataModel.CellZ));

        //剔除将死亡的格子
        for (int i = 0; i < walkableRange.Count;)
        {
            if (player.BHTreeData.DangerousRangeCache.Contains(walkableRange[i]))
            {
                walkableRange.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }

        //剔除放炸弹后将死亡的格子
        for (int i = 0; i < walkableRange.Count;)
        {
            if (newBombDangerousRange.Contains(walkableRange[i]))
            {
                walkableRange.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }

        //剔除3步（大概2格）内没有路径的格子
        SceneInterface.Instance.GetWalkableRange(ref walkableRange, player.NavMeshAgent, 3);

        // A bomb is placed only when at least one escape cell remains.
        if (walkableRange.Count > 0)
        {
            Bomb newBomb;
            player.CreateBomb(out newBomb);

            //放一个泡泡后走开（会中断寻路）
            int index = player.PlayerRandom.Next(0, walkableRange.Count);
            GridCell cell = walkableRange[index];
            player.BHTreeData.StartNav(SceneInterface.Instance.CellPosToVector3(cell.X, cell.Z));
            // The sequence is started before base.OnBegin, so Update finds a live currSequence.
            this.currSequence = childs[0] as BHTreeSquenceBase;
            this.currSequence.OnBegin();
            base.OnBegin();
        }
        else
        {
            // With nowhere safe to go the attack ends and DoCheck falls back to the timer.
            player.BHTreeData.InAttack = false;
        }
    }

    public override void Update()
    {
        base.Update();

        if (this.currSequence != null)
        {
            this.currSequence.Update();
            if ((this.currSequence as BHTreeNavSequence).CheckMoveEnd())
            {
                //多次放炸弹
                if (BombMgr.Instance.GetPlayerBombCount(player.ID) >= player.DataModel.TotalBallNum)
                {
                    player.BHTreeData.InAttack = false;
                }
                else
                {
                    DoCreateBomb();
                }
            }
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();
        // currSequence stays null when OnBegin found no safe cell, so there is nothing to end.
        if (this.currSequence != null)
        {
            this.currSequence.OnEnd();
        }
    }
}
