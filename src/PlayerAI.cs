/*
 * Drives a computer-controlled player as a chain of coroutines on a NavMeshAgent. Init must run
 * before StartAI, which enables the agent and, after a random delay of up to 3 seconds, issues
 * DestroyBox as the first command. GenerateCmd picks each next command, trying dodge, then dying
 * other players, then props, else a random choice; every command's coroutine ends by calling
 * GenerateCmd again, so the loop runs until StopAI halts all coroutines. Danger and escape cells
 * are gathered in shared lists by CheckPushNewBombWalkableRange, and RunToDestination carries out
 * every move.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerAI : MonoBehaviour
{
    public enum CmdType
    {
        None,
        RandomWalk,
        DestroyBox,
        GetProp,
        UseProp,
        Attack,
        PokeDying,
        Dodge,
        ClearBadProp,
    }

    private NavMeshAgent navMeshAgent;
    private Player ownerPlayer;

    /// <summary>
    /// Working lists overwritten on each use; after CheckPushNewBombWalkableRange,
    /// tempWalkableRange holds up to 3 reachable escape cells read by TryDestroyBox,
    /// ContinuousPushBomb, AfterPushOneBombRunAway and DodgeBombs.
    /// </summary>
    private List<GridCell> tempDangerousRange;
    private List<GridCell> tempBombRange;
    private List<GridCell> tempWalkableRange;

    /// <summary>
    /// Unions built up over successive CheckPushNewBombWalkableRange calls; they only grow there
    /// and are emptied by GenerateCmd for Attack and Dodge and by TryDestroyBox.
    /// </summary>
    private List<GridCell> realDangerousRange;
    private List<GridCell> realWalkableRange;

    /// <summary>
    /// Bombs within AIWalkRange of the owner, refilled by DoCheckDodge and DodgeBombs.
    /// </summary>
    private List<Bomb> bombs;

    /// <summary>
    /// Cached wait objects reused for every yield instead of allocating new ones.
    /// </summary>
    private WaitForSeconds wait1s = new WaitForSeconds(1.0f);
    private WaitForSeconds wait2s = new WaitForSeconds(2.0f);
    private WaitForSeconds wait3s = new WaitForSeconds(3.0f);
    private WaitForSeconds wait0p2s = new WaitForSeconds(0.2f);

    /// <summary>
    /// Index 0 is RandomWalk; the fallback in GenerateCmd draws from index 1 upward.
    /// </summary>
    private List<CmdType> randomCmds = new List<CmdType> { CmdType.RandomWalk, CmdType.DestroyBox, CmdType.Attack };

    /// <summary>
    /// Seeded with the player ID, so the same ID gives the same sequence of random choices.
    /// </summary>
    private System.Random myRandom;

    /// <summary>
    /// Times of the last check that ran; each DoCheck returns false when called again within its
    /// interval.
    /// </summary>
    private float lastTimeDoCheckUseProp;
    private float lastTimeDoCheckDodge;
    private float lastTimeDoCheckPokeDying;
    private float lastTimeDoCheckGetProp;

    public void Init(Player player)
    {
        ownerPlayer = player;
        navMeshAgent = gameObject.AddComponent<NavMeshAgent>();
        navMeshAgent.radius = 0.01f;
        navMeshAgent.height = 1.0f;
        // Very large acceleration and angular speed let the agent reach speed and turn almost at
        // once; it stays disabled until StartAI.
        navMeshAgent.acceleration = 100000000.0f;
        navMeshAgent.angularSpeed = 100000000.0f;
        navMeshAgent.stoppingDistance = 0.15f;
        navMeshAgent.enabled = false;

        tempBombRange = new List<GridCell>(91);
        tempDangerousRange = new List<GridCell>(343);
        tempWalkableRange = new List<GridCell>(343);

        realDangerousRange = new List<GridCell>(343);
        realWalkableRange = new List<GridCell>(343);

        bombs = new List<Bomb>(7 * 7);

        myRandom = new System.Random(player.ID);
    }

    private void Start()
    {
        Singleton<EventManager>.Instance.AddEventListener("GameOver", OnGameOverEventHandler);
    }

    private void OnDestroy()
    {
        Singleton<EventManager>.Instance.RemoveEventListener("GameOver", OnGameOverEventHandler);
        // Passing false stops the AI without starting the delayed pick-up skill.
        StopAI(false);
    }

    public void StartAI()
    {
        navMeshAgent.enabled = true;
        StartCoroutine(DoFirstCmd());
    }

    public void StopAI(bool useNeedle)
    {
        StopAllCoroutines();
        // Stop is only called when the agent is on the NavMesh and enabled.
        if (navMeshAgent.isOnNavMesh && navMeshAgent.isActiveAndEnabled)
        {
            navMeshAgent.Stop();
        }
        navMeshAgent.enabled = false;

        if (useNeedle)
        {
            // Started after StopAllCoroutines, so this coroutine is not cancelled by the same
            // call.
            StartCoroutine(UseNeedle());
        }
    }

    private IEnumerator UseNeedle()
    {
        yield return wait1s;

        bool result = ownerPlayer.CastPickUpSkill();
    }

    private void GenerateCmd(CmdType specifiedCmd = CmdType.None)
    {
        CmdType cmd = CmdType.None;
        // A specified command skips all checks.
        if (specifiedCmd == CmdType.None)
        {
            // Checks run in priority order; a throttled check returns false, so the next one is
            // tried.
            if (DoCheckDodge())
            {
                cmd = CmdType.Dodge;
            }
            else if (DoCheckPokeDying())
            {
                cmd = CmdType.PokeDying;
            }
            else if (DoCheckGetProp())
            {
                cmd = CmdType.GetProp;
            }
            else
            {
                // Next(1, 3) returns 1 or 2, so this choice is DestroyBox or Attack.
                cmd = randomCmds[myRandom.Next(1, randomCmds.Count)];
            }
        }
        else
        {
            cmd = specifiedCmd;
        }
        switch (cmd)
        {
            case CmdType.RandomWalk:
                StartCoroutine(TryRandomWalk());
                break;
            case CmdType.DestroyBox:
                StartCoroutine(TryDestroyBox());
                break;
            case CmdType.GetProp:
                bool result0 = TryGetProp();
                // A failed prop attempt falls back to a random walk so the command loop continues.
                if (!result0)
                {
                    StartCoroutine(TryRandomWalk());
                }
                break;
            case CmdType.UseProp:
                bool result1 = TryUseProp();
                if (!result1)
                {
                    StartCoroutine(TryRandomWalk());
                }
                break;
            case CmdType.Attack:
                // Attack and Dodge start from empty accumulated ranges.
                realDangerousRange.Clear();
                realWalkableRange.Clear();
                TryAttack();
                break;
            case CmdType.PokeDying:
                bool result2 = TryPokeDying();
                if (!result2)
                {
                    StartCoroutine(TryRandomWalk());
                }
                break;
            case CmdType.Dodge:
                realDangerousRange.Clear();
                realWalkableRange.Clear();
                TryDodge();
                break;
            case CmdType.ClearBadProp:
                break;
        }
    }

    private bool DoCheckUseProp()
    {
        // With the last check at 10.0, a call at 10.6 returns false; a call at 11.1 runs and
        // records 11.1.
        if (Time.time - lastTimeDoCheckUseProp > 1.0f)
        {
            lastTimeDoCheckUseProp = Time.time;
        }
        else
        {
            return false;
        }
        // True only while dying, holding the needle skill and at least one prop.
        if (ownerPlayer.DataModel.IsDying &&
            ownerPlayer.DataModel.PropSkillType == PropSkillType.Needle &&
            ownerPlayer.DataModel.PropNum > 0)
        {
            return true;
        }
        return false;
    }

    private bool DoCheckDodge()
    {
        if (Time.time - lastTimeDoCheckDodge > 0.5f)
        {
            lastTimeDoCheckDodge = Time.time;
        }
        else
        {
            return false;
        }

        // Bombs count as nearby when both the X and Z cell distances are at most AIWalkRange, a
        // square window around the owner.
        bombs.Clear();
        for (int i = 0; i < BombMgr.Instance.Bombs.Count; i++)
        {
            if (Mathf.Abs(ownerPlayer.DataModel.CellX - BombMgr.Instance.Bombs[i].DataModel.CellX) <= CommonValue.AIWalkRange &&
                Mathf.Abs(ownerPlayer.DataModel.CellZ - BombMgr.Instance.Bombs[i].DataModel.CellZ) <= CommonValue.AIWalkRange)
            {
                bombs.Add(BombMgr.Instance.Bombs[i]);
            }
        }

        for (int i = 0; i < bombs.Count; i++)
        {
            // Each nearby bomb's radius and cell are merged into realDangerousRange.
            CheckPushNewBombWalkableRange(bombs[i].DataModel.Radius, bombs[i].DataModel.CellX,
                bombs[i].DataModel.CellZ, CommonValue.AIWalkRange);
        }

        // Dodging is needed when the owner's own cell lies in the accumulated danger set.
        if (realDangerousRange.Contains(new GridCell((byte)ownerPlayer.DataModel.CellX, (byte)ownerPlayer.DataModel.CellZ)))
        {
            return true;
        }
        return false;
    }

    private bool DoCheckPokeDying()
    {
        if (Time.time - lastTimeDoCheckPokeDying > 0.5f)
        {
            lastTimeDoCheckPokeDying = Time.time;
        }
        else
        {
            return false;
        }

        for (int i = 0; i < PlayerMgr.Instance.OtherPlayers.Count; i++)
        {
            // The owner's own entry is skipped, so only other players count.
            if (PlayerMgr.Instance.OtherPlayers[i].ID != ownerPlayer.ID &&
                PlayerMgr.Instance.OtherPlayers[i].DataModel.IsDying)
            {
                return true;
            }
        }
        return false;
    }

    private bool DoCheckGetProp()
    {
        if (Time.time - lastTimeDoCheckGetProp > 1.0f)
        {
            lastTimeDoCheckGetProp = Time.time;
        }
        else
        {
            return false;
        }

        for (int i = 0; i < SceneMgr.Instance.Props.Count; i++)
        {
            // A prop qualifies inside a square of TryGetPropRange cells, when its effect is
            // neither SpecialBomb nor GhostTrap, and with a complete path to it.
            if (Mathf.Abs(ownerPlayer.DataModel.CellX - SceneMgr.Instance.Props[i].DataModel.CellX) <= CommonValue.TryGetPropRange &&
                  Mathf.Abs(ownerPlayer.DataModel.CellZ - SceneMgr.Instance.Props[i].DataModel.CellZ) <= CommonValue.TryGetPropRange &&
                  SceneMgr.Instance.Props[i].DataModel.PropCfg.EffectType != (int)PropType.SpecialBomb &&
                  SceneMgr.Instance.Props[i].DataModel.PropCfg.EffectType != (int)PropType.GhostTrap)
            {
                Vector3 pos = SceneInterface.Instance.CellPosToVector3(SceneMgr.Instance.Props[i].DataModel.CellX,
                   SceneMgr.Instance.Props[i].DataModel.CellZ);
                NavMeshPath newPath = new NavMeshPath();
                if (navMeshAgent.CalculatePath(pos, newPath) && newPath.status == NavMeshPathStatus.PathComplete)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private IEnumerator TryRandomWalk()
    {
        tempWalkableRange.Clear();
        SceneInterface.Instance.GetStandRange(SceneInterface.Instance.CellPosToVector3(ownerPlayer.DataModel.CellX,
            ownerPlayer.DataModel.CellZ), tempWalkableRange, CommonValue.AIWalkRange, false, true);

        // The current cell is removed so a walk always targets another cell.
        tempWalkableRange.Remove(new GridCell((byte)ownerPlayer.DataModel.CellX, (byte)ownerPlayer.DataModel.CellZ));
        int validPathCount = 0;
        // The index advances only for reachable cells. Example: cells A, B, C, D with B
        // unreachable keep A (1), remove B, keep C (2) and D (3), then stop.
        while (validPathCount < tempWalkableRange.Count)
        {
            Vector3 targetPos = SceneInterface.Instance.CellPosToVector3(tempWalkableRange[validPathCount].X,
                tempWalkableRange[validPathCount].Z);

            NavMeshPath newPath = new NavMeshPath();
            if (!navMeshAgent.CalculatePath(targetPos, newPath) || newPath.status != NavMeshPathStatus.PathComplete)
            {
                tempWalkableRange.RemoveAt(validPathCount);
            }
            else
            {
                validPathCount++;
                if (validPathCount >= 3)
                {
                    break;
                }
            }
        }
        // Cells past the checked prefix are trimmed, leaving at most 3.
        while (tempWalkableRange.Count > 3)
        {
            tempWalkableRange.RemoveAt(tempWalkableRange.Count - 1);
        }

        if (validPathCount > 0)
        {
            // Only the verified prefix of validPathCount cells is drawn from.
            GridCell targetCell = tempWalkableRange[myRandom.Next(0, validPathCount)];
            Vector3 targetPos = SceneInterface.Instance.CellPosToVector3(targetCell.X, targetCell.Z);
            // With hasBreak true the walk ends with a 3 second pause.
            yield return StartCoroutine(DoWalk(targetPos, true));

            GenerateCmd();
        }
        else
        {
            // When no cell is reachable it waits a moment and then chooses the next command.
            yield return wait1s;
            GenerateCmd();
        }
    }

    private IEnumerator TryDestroyBox()
    {
        realDangerousRange.Clear();
        realWalkableRange.Clear();
        // Tests the owner's own blast at its own cell before placing a bomb.
        CheckPushNewBombWalkableRange(ownerPlayer.DataModel.BallPower, ownerPlayer.DataModel.CellX,
              ownerPlayer.DataModel.CellZ, CommonValue.AIWalkRange);

        // A bomb is placed only when an escape cell exists; otherwise the AI walks randomly.
        if (tempWalkableRange.Count > 0)
        {
            Bomb newBomb = null;
            CreateBombResult result = ownerPlayer.CreateBomb(out newBomb);

            if (result == CreateBombResult.OK)
            {
                yield return StartCoroutine(AfterPushOneBombRunAway(newBomb, true));
                GenerateCmd();
            }
            else
            {
                // This walk is started as its own coroutine and not awaited.
                StartCoroutine(TryRandomWalk());
            }
        }
        else
        {
            StartCoroutine(TryRandomWalk());
        }
    }

    private IEnumerator AfterPushOneBombRunAway(Bomb newBomb, bool hasBreak)
    {
        // Draws from tempWalkableRange, so it must follow a CheckPushNewBombWalkableRange call
        // that left at least one cell.
        GridCell targetCell = tempWalkableRange[myRandom.Next(0, tempWalkableRange.Count)];
        Vector3 targetPos = SceneInterface.Instance.CellPosToVector3(targetCell.X, targetCell.Z);
        yield return StartCoroutine(DoWalk(targetPos, hasBreak));
    }

    private bool TryGetProp()
    {
        // Collects up to 3 reachable prop positions and walks to a random one; GetProp then
        // reissues GetProp, so collecting continues while props qualify.
        List<Vector3> posList = new List<Vector3>();
        for (int i = 0; i < SceneMgr.Instance.Props.Count; i++)
        {
            if (Mathf.Abs(ownerPlayer.DataModel.CellX - SceneMgr.Instance.Props[i].DataModel.CellX) <= CommonValue.TryGetPropRange &&
                  Mathf.Abs(ownerPlayer.DataModel.CellZ - SceneMgr.Instance.Props[i].DataModel.CellZ) <= CommonValue.TryGetPropRange &&
                  SceneMgr.Instance.Props[i].DataModel.PropCfg.EffectType != (int)PropType.SpecialBomb &&
                  SceneMgr.Instance.Props[i].DataModel.PropCfg.EffectType != (int)PropType.GhostTrap)
            {
                Vector3 pos = SceneInterface.Instance.CellPosToVector3(SceneMgr.Instance.Props[i].DataModel.CellX,
                   SceneMgr.Instance.Props[i].DataModel.CellZ);
                NavMeshPath newPath = new NavMeshPath();
                if (navMeshAgent.CalculatePath(pos, newPath) && newPath.status == NavMeshPathStatus.PathComplete)
                {
                    posList.Add(pos);
                    if (posList.Count >= 3)
                    {
                        break;
                    }
                }
            }
        }
        if (posList.Count > 0)
        {
            StartCoroutine(GetProp(posList[myRandom.Next(0, posList.Count)]));
            return true;
        }
        return false;
    }

    private bool TryUseProp()
    {
        // The follow-up command is scheduled only when the skill cast succeeds.
        bool castResult = ownerPlayer.CastPickUpSkill();
        if (castResult)
        {
            StartCoroutine(AfterUseProp());
        }

        return castResult;
    }

    private void TryAttack()
    {
        StartCoroutine(ContinuousPushBomb());
    }

    private void TryDodge()
    {
        StartCoroutine(DodgeBombs());
    }

    private IEnumerator DoFirstCmd()
    {
        // NextDouble times 3 gives a delay from 0 up to 3 seconds, staggering AIs by their seeds.
        yield return new WaitForSeconds((float)myRandom.NextDouble() * 3);
        GenerateCmd(CmdType.DestroyBox);
    }

    private bool TryPokeDying()
    {
        for (int i = 0; i < PlayerMgr.Instance.OtherPlayers.Count; i++)
        {
            if (PlayerMgr.Instance.OtherPlayers[i].ID != ownerPlayer.ID &&
                PlayerMgr.Instance.OtherPlayers[i].DataModel.IsDying)
            {
                // Heads to the first dying other player found.
                StartCoroutine(PokeDying(PlayerMgr.Instance.OtherPlayers[i].position));
                return true;
            }
        }
        return false;
    }

    private IEnumerator DoWalk(Vector3 pos, bool hasBreak)
    {
        yield return StartCoroutine(RunToDestination(pos));
        // hasBreak adds a 3 second pause after arriving.
        if (hasBreak)
        {
            yield return wait3s;
        }
    }

    /// <summary>
    /// Walks to the position, waits 3 seconds, then picks a new command.
    /// </summary>
    private IEnumerator DestroyBox(Vector3 pos)
    {
        yield return StartCoroutine(RunToDestination(pos));
        yield return wait3s;
        GenerateCmd();
    }

    private IEnumerator GetProp(Vector3 pos)
    {
        yield return StartCoroutine(RunToDestination(pos));
        GenerateCmd(CmdType.GetProp);
    }

    private IEnumerator AfterUseProp()
    {
        yield return wait1s;
        GenerateCmd();
    }

    private IEnumerator ContinuousPushBomb()
    {
        float startTime = Time.time;
        CreateBombResult result = CreateBombResult.OK;
        // Keeps bombing until CreateBomb fails, no escape cell remains or TryAttackTime seconds
        // have passed since the start.
        while (result != CreateBombResult.Invalid && (Time.time - startTime) < CommonValue.TryAttackTime)
        {
            // Escape cells are recomputed from the current position each round, and the danger
            // union keeps earlier bombs' blasts.
            CheckPushNewBombWalkableRange(ownerPlayer.DataModel.BallPower, ownerPlayer.DataModel.CellX,
                ownerPlayer.DataModel.CellZ, CommonValue.AIWalkRange);
            if (tempWalkableRange.Count > 0)
            {
                Bomb newBomb = null;
                result = ownerPlayer.CreateBomb(out newBomb);
                if (result == CreateBombResult.OK)
                {
                    // Runs away without the 3 second pause, so the next bomb follows right after
                    // arriving.
                    yield return AfterPushOneBombRunAway(newBomb, false);
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }
        // After the last bomb the AI waits 3 seconds before choosing again.
        yield return wait3s;
        GenerateCmd();
    }

    private IEnumerator DodgeBombs()
    {
        bombs.Clear();
        {
            for (int i = 0; i < BombMgr.Instance.Bombs.Count; i++)
            {
                if (Mathf.Abs(ownerPlayer.DataModel.CellX - BombMgr.Instance.Bombs[i].DataModel.CellX) <= CommonValue.AIWalkRange &&
                    Mathf.Abs(ownerPlayer.DataModel.CellZ - BombMgr.Instance.Bombs[i].DataModel.CellZ) <= CommonValue.AIWalkRange)
                {
                    bombs.Add(BombMgr.Instance.Bombs[i]);
                }
            }
        }

        {
            // The blasts of all nearby bombs are merged, so the escape cells avoid every one of
            // them.
            for (int i = 0; i < bombs.Count; i++)
            {
                CheckPushNewBombWalkableRange(bombs[i].DataModel.Radius, bombs[i].DataModel.CellX,
                    bombs[i].DataModel.CellZ, CommonValue.AIWalkRange);
            }
        }

        // Flees to a random escape cell and waits 3 seconds, or waits 1 second when none exists.
        if (tempWalkableRange.Count > 0)
        {
            GridCell targetCell = tempWalkableRange[myRandom.Next(0, tempWalkableRange.Count)];
            yield return StartCoroutine(RunToDestination(SceneInterface.Instance.CellPosToVector3(targetCell.X,
                targetCell.Z)));
            yield return wait3s;
        }
        else
        {
            yield return wait1s;
        }
        GenerateCmd();
    }

    /// <summary>
    /// Computes up to 3 reachable escape cells around the owner that avoid the given blast and all
    /// danger merged earlier. The blast is the bomb's range plus its centre; candidates come from
    /// the stand range around the owner, not the bomb. Both are merged into the real unions, and
    /// tempWalkableRange becomes the walkable union minus the danger union. Example: a blast of
    /// (5,5) and its four neighbours against candidates (5,6), (6,6), (7,6) drops (5,6) and keeps
    /// the other two if reachable.
    /// </summary>
    private void CheckPushNewBombWalkableRange(int radius, int cellX, int cellZ, uint range)
    {
        tempBombRange.Clear();
        SceneInterface.Instance.GetBombRange(radius, cellX, cellZ, ref tempBombRange);
        tempBombRange.Add(new GridCell((byte)cellX, (byte)cellZ));
        tempDangerousRange.Clear();
        tempDangerousRange.AddRange(tempBombRange);

        tempWalkableRange.Clear();
        SceneInterface.Instance.GetStandRange(SceneInterface.Instance.CellPosToVector3(ownerPlayer.DataModel.CellX,
            ownerPlayer.DataModel.CellZ), tempWalkableRange, range, false, true);
        // The bomb's cell is removed from candidates even when the owner is elsewhere.
        tempWalkableRange.Remove(new GridCell((byte)cellX, (byte)cellZ));

        for (int i = 0; i < tempDangerousRange.Count; i++)
        {
            if (!realDangerousRange.Contains(tempDangerousRange[i]))
            {
                realDangerousRange.Add(tempDangerousRange[i]);
            }
        }
        for (int i = 0; i < tempWalkableRange.Count; i++)
        {
            if (!realWalkableRange.Contains(tempWalkableRange[i]))
            {
                realWalkableRange.Add(tempWalkableRange[i]);
            }
        }

        // The unions are copied back so filtering covers everything accumulated, not just this
        // call.
        tempDangerousRange.Clear();
        tempDangerousRange.AddRange(realDangerousRange);
        tempWalkableRange.Clear();
        tempWalkableRange.AddRange(realWalkableRange);

        // The index advances only when a cell is kept, so the shifted element is checked next.
        for (int i = 0; i < tempWalkableRange.Count;)
        {
            bool haveFlag = true;
            for (int j = 0; j < tempDangerousRange.Count; j++)
            {
                if (tempWalkableRange[i].Equals(tempDangerousRange[j]))
                {
                    haveFlag = false;
                    break;
                }
            }

            if (haveFlag)
            {
                i++;
            }
            else
            {
                tempWalkableRange.RemoveAt(i);
            }
        }
        // The same up-to-3 reachability filter as in TryRandomWalk.
        for (int i = 0; i < tempWalkableRange.Count;)
        {
            Vector3 targetPos = SceneInterface.Instance.CellPosToVector3(tempWalkableRange[i].X,
                tempWalkableRange[i].Z);

            NavMeshPath newPath = new NavMeshPath();
            if (!navMeshAgent.CalculatePath(targetPos, newPath) || newPath.status != NavMeshPathStatus.PathComplete)
            {
                tempWalkableRange.RemoveAt(i);
            }
            else
            {
                i++;
                if (i >= 3)
                {
                    break;
                }
            }
        }
        while (tempWalkableRange.Count > 3)
        {
            tempWalkableRange.RemoveAt(tempWalkableRange.Count - 1);
        }
    }

    private IEnumerator PokeDying(Vector3 pos)
    {
        yield return StartCoroutine(RunToDestination(pos));
        GenerateCmd();
    }

    private IEnumerator RunToDestination(Vector3 targetPos)
    {
        NavMeshPath newPath = new NavMeshPath();
        NavMeshHit nmh;
        // The target is snapped to the nearest NavMesh point within SamplePositionDistance;
        // without a complete path the coroutine ends at once without moving.
        if (NavMesh.SamplePosition(targetPos, out nmh, CommonValue.SamplePositionDistance, NavMesh.AllAreas) &&
            nmh.distance < CommonValue.SamplePositionDistance &&
             navMeshAgent.CalculatePath(nmh.position, newPath) &&
            newPath.status == NavMeshPathStatus.PathComplete)
        {
            if (navMeshAgent.isOnNavMesh && navMeshAgent.isActiveAndEnabled)
            {
                // Resume undoes the Stop that ends every earlier run.
                navMeshAgent.Resume();
            }
            navMeshAgent.path = newPath;
            ownerPlayer.PlayAction("run");
            float startTime = Time.time;
            // The walk ends on dying, death, the agent leaving the NavMesh or being disabled, an
            // incomplete path, or after WalkTime seconds.
            while (!ownerPlayer.DataModel.IsDying &&
                !ownerPlayer.DataModel.IsDead && navMeshAgent.isOnNavMesh && navMeshAgent.isActiveAndEnabled &&
                newPath.status == NavMeshPathStatus.PathComplete && (Time.time - startTime) < CommonValue.WalkTime)
            {
                // A height above 1.0 is reset to PlayerOffset.
                if (ownerPlayer.position.y > 1.0f)
                {
                    ownerPlayer.position = new Vector3(ownerPlayer.position.x, CommonValue.PlayerOffset, ownerPlayer.position.z);
                }
                if (navMeshAgent.pathPending)
                {
                    yield return null;
                }
                else
                {
                    // Speed is refreshed every frame, so speed changes apply during a walk.
                    navMeshAgent.speed = ownerPlayer.DataModel.TotalSpeed;
                    float remain = navMeshAgent.remainingDistance;
                    // remainingDistance is Infinity while unknown; with stoppingDistance 0.15 a
                    // remaining 0.16 keeps walking and 0.15 ends the walk.
                    if (remain == Mathf.Infinity || (remain - navMeshAgent.stoppingDistance) > float.Epsilon)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                // A stale path is recalculated toward the same sampled point; if that fails the
                // walk ends.
                if (navMeshAgent.isPathStale)
                {
                    if (!navMeshAgent.CalculatePath(nmh.position, newPath) ||
                        newPath.status != NavMeshPathStatus.PathComplete)
                    {
                        break;
                    }
                    else
                    {
                        navMeshAgent.path = newPath;
                    }
                }
            }
            // Every run that started moving ends idle with the agent stopped.
            ownerPlayer.PlayAction("idle");
            navMeshAgent.Stop();
        }
    }

    private float CalCulatePathLength(NavMeshPath path, Vector3 targetPos)
    {
        // Sums straight segments from the current position through each path corner to targetPos;
        // from (0,0,0) via (3,0,0) to (3,0,4) the length is 3 + 4 = 7.
        Vector3[] positions = new Vector3[path.corners.Length + 2];
        positions[0] = transform.position;
        positions[positions.Length - 1] = targetPos;
        for (int i = 0; i < path.corners.Length; i++)
        {
            positions[i + 1] = path.corners[i];
        }
        float length = 0;
        for (int i = 0; i < positions.Length - 1; i++)
        {
            length += Vector3.Distance(positions[i], positions[i + 1]);
        }
        return length;
    }

    private void OnGameOverEventHandler(object sender, EventArgs e)
    {
        StopAI(false);
        // Disabling the component after stopping leaves the player idle once the game is over.
        enabled = false;
        ownerPlayer.PlayAction("idle");
    }
}
