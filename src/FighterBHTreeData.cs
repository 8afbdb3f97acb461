/*
 * Holds the per-fighter state an AI behaviour tree reads and writes: move direction, navigation
 * target, control action, skill, killer id, and cached results of the danger, poke and prop scans.
 * The setters keep a rule that a control status or a skill stops movement, and a new control
 * status also drops the skill. Once KillerID is positive, SetCtrlStatus is ignored until ReLife.
 * The scans treat the fighter as a Player, measure distances in grid cells, and read bombs, other
 * players and props from their manager instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class FighterBHTreeData : System.IDisposable
{
    //位置、朝向、攻击方向等还是统一记录在Model中
    #region member

    private Fighter fighter;
    /// <summary>
    /// Set to twice AIWalkRange, so the bomb pre-filter reaches twice as far along one axis as
    /// along the other.
    /// </summary>
    private uint checkBombRange;
    private int pokeDyingWidth = 8;//踢人区域宽（一半）
    private int pokeDyingHeight = 4;//踢人区域高（一半）
    private int getPropWidth = 8;//拾取道具区域宽（一半）
    private int getPropHeight = 4;//拾取道具区域高（一半）

    #endregion

    #region property

    /// <summary>
    /// Zero at construction and -1 after ReLife; only a positive value blocks SetCtrlStatus.
    /// </summary>
    public int KillerID { get; private set; }
    //控制相关数据模型
    public FighterCtrlDataModel CtrlDataModel { get; private set; }
    //技能相关数据模型
    public SkillConfig SkillCfg { get; private set; }

    public UnityEngine.Vector3 NormalMoveDir { get; private set; }
    /// <summary>
    /// Derived from NormalMoveDir, so StopMove is what makes it false.
    /// </summary>
    public bool IsMoving { get { return !MathUtil.IsZero(NormalMoveDir); } }

    public UnityEngine.Vector3 DestinationPos { get; private set; }
    public bool IsNavigating { get; private set; }

    public bool InDanger { get; set; }
    public bool CanPokeDying { get; set; }
    public bool CanGetProp { get; set; }

    public List<GridCell> DangerousRangeCache { get; private set; }
    public List<Player> PokeDyingTargets { get; private set; }
    public List<Prop> GetPropTargets { get; private set; }

    public bool InDestroying { get; set; }
    public bool InAttack { get; set;}

    private Player player { get { return fighter as Player; } }
    #endregion

    public FighterBHTreeData(Fighter fighter)
    {
        this.fighter = fighter;
        checkBombRange = CommonValue.AIWalkRange * 2;

        // 预分配容器空间
        DangerousRangeCache = new List<GridCell>(49);
        PokeDyingTargets = new List<Player>(6);
        GetPropTargets = new List<Prop>(120);
    }

    #region operation

    public void SetMoveData(Vector3 dir)
    {
        NormalMoveDir = dir;
    }

    public void StopMove()
    {
        NormalMoveDir = Vector3.zero;
    }

    //死亡，这里记录的是击杀的ID
    public void SetDead(int killerID)
    {
        // KillerID is set first. For a positive killerID, the SetCtrlStatus call below returns
        // early and leaves the control model as it was, while the skill and movement are still
        // cleared by the next two calls.
        KillerID = killerID;
        SetCtrlStatus(null);
        SetSkillData(null);
        StopMove();
    }

    public void ReLife()
    {
        KillerID = -1;
    }

    public void SetCtrlStatus(FighterCtrlDataModel value)
    {
        if (KillerID > 0)
            return;
        CtrlDataModel = value;
        // Any new control status, null included, cancels the skill and zeroes movement.
        SetSkillData(null);
        StopMove();
    }

    public void ClearCtrlStatus()
    {
        CtrlDataModel = null;
    }

    public void SetSkillData(SkillConfig cfg)
    {
        // A null skill only clears SkillCfg; a real skill also zeroes the move direction.
        if (cfg == null)
        {
            StopSkill();
            return;
        }
        SkillCfg = cfg;
        StopMove();
    }
    public void StopSkill()
    {
        SkillCfg = null;
    }

    public void StartNav(Vector3 destination)
    {
        IsNavigating = true;
        DestinationPos = destination;
    }

    public void StopNav()
    {
        IsNavigating = false;
        DestinationPos = Vector3.zero;
    }
    /// <summary>
    /// Only empties the cached lists; the fighter reference and flags stay as they are.
    /// </summary>
    public void Dispose()
    {
        DangerousRangeCache.Clear();
        PokeDyingTargets.Clear();
        GetPropTargets.Clear();
    }

    #endregion

    #region API

    /// <summary>
    /// 检查某位置是否在普通move范围内
    /// </summary>
    private bool CheckDangerousRange(int x, int z)
    {
        // player is the fighter cast to Player, so these scans require the fighter to be a Player.
        int disX = Mathf.Abs(player.DataModel.CellX - x);
        int disZ = Mathf.Abs(player.DataModel.CellZ - z);

        // A bomb passes if it lies within AIWalkRange on both axes, or within checkBombRange on
        // one axis and AIWalkRange on the other. With AIWalkRange 3, a bomb 6 cells away in x and
        // 2 in z passes, while one 4 and 4 away does not.
        if ((disX <= CommonValue.AIWalkRange && disZ <= CommonValue.AIWalkRange) ||
            (disX <= checkBombRange && disZ <= CommonValue.AIWalkRange) ||
            (disX <= CommonValue.AIWalkRange && disZ <= checkBombRange))
        {
            return true;
        }

        return false;
    }

    //探测是否处于危险区
    public bool DoCheckInDager()
    {
        // Works in two passes: first keep the bombs near enough to matter, then collect their
        // blast cells that lie within AIWalkRange of the fighter, each cell once.
        List<Bomb> dangerBombs = new List<Bomb>();
        for (int i = 0; i < Singleton<BombMgr>.Instance.Bombs.Count; i++)
        {
            if (CheckDangerousRange(Singleton<BombMgr>.Instance.Bombs[i].DataModel.CellX, Singleton<BombMgr>.Instance.Bombs[i].DataModel.CellZ))
            {
                dangerBombs.Add(Singleton<BombMgr>.Instance.Bombs[i]);
            }
        }

        DangerousRangeCache.Clear();
        for (int i = 0; i < dangerBombs.Count; i++)
        {
            for (int j = 0; j < dangerBombs[i].DataModel.BombRangeCache.Count; j++)
            {
                int disX = Mathf.Abs(player.DataModel.CellX - dangerBombs[i].DataModel.BombRangeCache[j].X);
                int disZ = Mathf.Abs(player.DataModel.CellZ - dangerBombs[i].DataModel.BombRangeCache[j].Z);
                if (disX <= CommonValue.AIWalkRange &&
                    disZ <= CommonValue.AIWalkRange &&
                    !DangerousRangeCache.Contains(dangerBombs[i].DataModel.BombRangeCache[j]))
                {
                    DangerousRangeCache.Add(dangerBombs[i].DataModel.BombRangeCache[j]);
                }
            }
        }

        // The fighter's own coordinates are cast to byte and matched against the cached cells
        // through GridCell equality.
        InDanger = DangerousRangeCache.Contains(new GridCell((byte)player.DataModel.CellX, (byte)player.DataModel.CellZ));
        return InDanger;
    }

    public bool DoCheckCanPokeDying()
    {
        // The scan runs only while CanPokeDying is false. Once targets are found, the flag and the
        // list stay as they are until some caller resets the flag.
        if (!CanPokeDying)
        {
            PokeDyingTargets.Clear();
            for (int i = 0; i < Singleton<PlayerMgr>.Instance.OtherPlayers.Count; i++)
            {
                // Candidates are other players that are dying and lie within pokeDyingWidth cells
                // in x and pokeDyingHeight cells in z.
                if (Singleton<PlayerMgr>.Instance.OtherPlayers[i].ID != player.ID &&
                    Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.IsDying &&
                    CheckPokeDyingRange(Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.CellX, Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.CellZ))
                {
                    PokeDyingTargets.Add(Singleton<PlayerMgr>.Instance.OtherPlayers[i]);
                }
            }
            if (PokeDyingTargets.Count > 0)
                CanPokeDying = true;
        }
        return CanPokeDying;
    }

    private bool CheckPokeDyingRange(int x, int z)
    {
        int disX = Mathf.Abs(player.DataModel.CellX - x);
        int disZ = Mathf.Abs(player.DataModel.CellZ - z);

        if (disX <= pokeDyingWidth && disZ <= pokeDyingHeight)
        {
            return true;
        }

        return false;
    }

    public bool DoCheckCanGetProp()
    {
        // Latches the same way as the poke scan: the prop list is only rebuilt while CanGetProp is
        // false.
        if (!CanGetProp)
        {
            GetPropTargets.Clear();
            for (int i = 0; i < Singleton<SceneMgr>.Instance.Props.Count; i++)
            {
                // GhostTrap and SpecialBomb props are never added as targets.
                if (Singleton<SceneMgr>.Instance.Props[i].DataModel.PropCfg.EffectType != (int)PropType.GhostTrap &&
                    Singleton<SceneMgr>.Instance.Props[i].DataModel.PropCfg.EffectType != (int)PropType.SpecialBomb &&
                    CheckGetPropRange(Singleton<SceneMgr>.Instance.Props[i].DataModel.CellX, Singleton<SceneMgr>.Instance.Props[i].DataModel.CellZ))
                {
                    GetPropTargets.Add(Singleton<SceneMgr>.Instance.Props[i]);
                }
            }
            if (GetPropTargets.Count > 0)
                CanGetProp = true;
        }
        return CanGetProp;
    }

    private bool CheckGetPropRange(int x, int z)
    {
        int disX = Mathf.Abs(player.DataModel.CellX - x);
        int disZ = Mathf.Abs(player.DataModel.CellZ - z);

        if (disX <= getPropWidth && disZ <= getPropHeight)
        {
            return true;
        }

        return false;
    }

    #endregion
}

/// <summary>
/// Carries a control action id as a string; Buff.OnBegin fills it from BuffAction.
/// </summary>
public class FighterCtrlDataModel
{
    public FighterCtrlDataModel()
    {
        m_ctrlAction = null;
    }

    public string m_ctrlAction { get; set; }
}
