/*
 * Holds one unit's battle state: base stats loaded from role, bomb and skill configs, buff
 * increments, status flags, and scoring. Base values pass through clamping setters. The Total
 * properties add the buff increments and clamp again, so they give the effective stats. The
 * constructor and ReLife load stats from a role config. OnDeath, OnKill and AddBattlePoint update
 * points and kill counts, but stop doing so once BattleDataModel reports the battle over. Any
 * change to BattlePoint fires BattlePointChange.
 */
using System;
using System.Linq;
using UnityEngine;

public class PlayerDataModel
{
	private int m_BallNum; //炸弹数量 (唯一要同步到客户端的数据，因为游戏逻辑需要准确无误的数值)
	private int m_BallPower; //炸弹威力 (唯一要同步到客户端的数据，因为游戏逻辑需要准确无误的数值)
	private int m_PropNum; //道具数量
	private float m_Speed; //Player行进速度 (唯一要同步到客户端的数据，因为游戏逻辑需要准确无误的数值)

	#region 战斗数据相关
	/// <summary>
	/// Player是否正被泡泡困住
	/// </summary>
	public bool m_IsDying;
	private int m_ContinuousKillCount;  //连杀数
	private int m_MaxContinuousKillCount; //最大连杀数
	public int m_BattlePoint;  //战斗积分
	#endregion

	public PlayerDataModel (UnitType UnitType, int x, int z, int configID, int bombConfigID, int bombFxConfigID, int roleFxConfigID, float birthTime) {
		this.UnitType = UnitType;
		this.Cfg = RoleConfig.Get(configID);
		this.BombCfg = BombConfig.Get(bombConfigID);
		this.BombFxCfg = BombFxConfig.Get(bombFxConfigID);
        // RoleFxCfg stays null when roleFxConfigID is 0.
        if (roleFxConfigID != 0)
        {
            this.RoleFxCfg = RoleFxConfig.Get(roleFxConfigID);
        }
		this.SkillCfg = SkillConfig.Get(this.Cfg.Skill);
		this.CellX = x;
		this.CellZ = z;
		this.ModelName = this.Cfg.Char;
		// The maximums must be set before BallNum and BallPower, because those setters clamp
		// against them. In the other order, the defaults would be clamped against unset maximums
		// of 0.
		this.MaxBallNum = this.Cfg.MaxBombNum;
		this.MaxBallPower = this.Cfg.MaxBombRange;
		this.BallNum = this.Cfg.DefaultBombNum;
		this.BallPower = this.Cfg.DefaultBombRange;
		this.Speed = this.Cfg.DefaultMoveSpeed;
		this.BuffSpeed = 0;
		this.PropNum = 0;
		this.IsDead = false;
		this.IsDying = false;
		this.BirthTime = birthTime;
		// -1 marks a unit that has not died yet, since OnDeath stores Time.time here.
		this.DeadTime = -1f;
		// Every unit starts with one Needle prop. This later PropNum assignment replaces the 0
		// written above.
		this.PropSkillType = global::PropSkillType.Needle;
		this.PropNum = 1;
	}

    public UnitType UnitType
    {
		get;
		set;
    }
    public int CellX
    {
		get;
		set;
    }
    public int CellZ
    {
		get;
		set;
    }
	public int MaxBallNum
	{
		get;
		private set;
	}
    /// <summary>
    /// 泡泡数量
    /// </summary>
    public int BallNum
    {
		get {
			return m_BallNum;
		}
		set {
			// Clamped between 1 and the smaller of the role maximum and the global cap. For
			// example, with MaxBallNum 5 and a cap of 8, setting 7 stores 5 and setting 0 stores
			// 1.
			this.m_BallNum = (int)Mathf.Clamp(value, 1, Mathf.Min(this.MaxBallNum, CommonValue.PlayerTopBallNum));  
		}
    }
    /// <summary>
    /// 道具引起的泡泡数量增量
    /// </summary>
    public int BuffBallNum
    {
        get;
        set;
    }
    /// <summary>
    /// 跨局带来的泡泡数量增量 + 泡泡数量 = 综合泡泡数量
    /// </summary>
    public int TotalBallNum
    {
        get {
            // BuffBallNum is added to the already clamped BallNum, and the sum is clamped to the
            // same range, so buffs cannot go past the role maximum. BallNum 4 plus BuffBallNum 3
            // with a maximum of 5 gives 5.
            return (int)Mathf.Clamp((this.BallNum + this.BuffBallNum), 1, Mathf.Min(this.MaxBallNum, CommonValue.PlayerTopBallNum));
		}
    }
	public int MaxBallPower
	{
		get;
		private set;
	}
	
	/// <summary>
	/// 泡泡威力范围
	/// </summary>
	public int BallPower
	{
		get {
			return m_BallPower;
		}
		set {
			this.m_BallPower = (int)Mathf.Clamp(value, 1, Mathf.Min(this.MaxBallPower, CommonValue.PlayerTopBallPower)); 
		}
	}
	/// <summary>
	/// 道具引起的泡泡威力范围增量
	/// </summary>
	public int BuffBallPower
	{
		get;
		set;
	}
	/// <summary>
	/// 跨局带来的泡泡威力范围增量 + 泡泡威力范围 = 综合泡泡威力范围
	/// </summary>
	public int TotalBallPower
	{
		get {
			// Uses the same scheme as TotalBallNum, capped by MaxBallPower and the global power
			// cap.
			return (int)Mathf.Clamp((this.BallPower + this.BuffBallPower), 1, Mathf.Min(this.MaxBallPower, CommonValue.PlayerTopBallPower));
		}
	}
    /// <summary>
    /// 道具数量
    /// </summary>
    public int PropNum
    {
		get {
			return m_PropNum;
		}
		set {
			// Values outside 0 to 3 are ignored rather than clamped, so setting 4 keeps the
			// previous count.
			if (value >= 0 && value <= 3)
			{
				m_PropNum = value;
			}
		}
    }

    public PropSkillType PropSkillType
    {
        get;
        set;
    }
    /// <summary>
    /// 移动速度
    /// </summary>
    public float Speed
    {
		get {
			return m_Speed;
		}
		set {
			// Speed has a floor of 1 and only the global cap, with no maximum per role.
			this.m_Speed = Mathf.Clamp(value, 1f, CommonValue.PlayerTopSpeed);
		}
    }
    /// <summary>
    /// 道具引起的速度增量
    /// </summary>
    public float BuffSpeed
    {
        get;
        set;
    }
    /// <summary>
    /// 跨局带来的速度增量 + 速度 = 综合速度
    /// </summary>
    public float TotalSpeed
    {
        get
        {
            // A negative BuffSpeed can lower the result, but never below 1.
            return Mathf.Clamp((this.Speed + this.BuffSpeed), 1f, CommonValue.PlayerTopSpeed);
        }
    }

	public bool IsDying {
		get {
			return m_IsDying;
		}
		set {
			m_IsDying = value;
		}
	}


	public bool IsDead
    {
        get;
        set;
    }
    /// <summary>
    /// 是否处于无敌状态
    /// </summary>
    public bool IsInvincible
    {
        get;
        set;
    }
    public bool IsStealth
    {
        get;
        set;
    }
    public bool IsBallStealth
    {
        get;
        set;
    }
    public bool IsFlying
    {
        get;
        set;
    }

	public string ModelName
	{
		get;
		private set;
	}

	/// <summary>
	/// 对应角色配置
	/// </summary>
	public RoleConfig Cfg
	{
		get;
		private set;
	}
	/// <summary>
	/// 对应泡泡配置
	/// </summary>
	public BombConfig BombCfg
	{
		get;
		private set;
	}
	/// <summary>
	/// 对应泡泡特效配置
	/// </summary>
	public BombFxConfig BombFxCfg
	{
		get;
		private set;
	}
	/// <summary>
	/// 对应角色特效配置
	/// </summary>
	public RoleFxConfig RoleFxCfg
	{
		get;
		private set;
	}
	/// <summary>
	/// 对应技能配置
	/// </summary>
	public SkillConfig SkillCfg
	{
		get;
		private set;
	}

	/// <summary>
	/// 出生时间
	/// </summary>
	public float BirthTime
	{
		get;
		set;
	}

    /// <summary>
    /// 死亡时间
    /// </summary>
    public float DeadTime
    {
        get;
        set;
    }
    /// <summary>
    /// 被杀数量
    /// </summary>
    public int BeKillCount
    {
        get;
        set;
    }

    /// <summary>
    /// 杀人数据
    /// </summary>
    public int KillCount
    {
        get;
        set;
    }
    /// <summary>
    /// 连杀数量
    /// </summary>
    public int ContinuousKillCount
    {
        get
        {
            return m_ContinuousKillCount;
        }
        set
        {
            m_ContinuousKillCount = value;
            // Routing the new value through MaxContinuousKillCount keeps the maximum at least as
            // large as any streak. Resetting the streak to 0 leaves the maximum unchanged, because
            // that setter ignores smaller values.
            MaxContinuousKillCount = m_ContinuousKillCount; //至少保证最大连杀数量大于当前连杀数量
        }
    }
    /// <summary>
    /// 最大连杀数量
    /// </summary>
    public int MaxContinuousKillCount
    {
        get
        {
            return m_MaxContinuousKillCount;
        }
        set
        {
            if (value > m_MaxContinuousKillCount)
            {
                m_MaxContinuousKillCount = value;
            }
        }
    }
    /// <summary>
    /// 杀死我的玩家名
    /// </summary>
    public string KillerName
    {
        get;
        set;
    }
	/// <summary>
	/// 积分排名
	/// </summary>
	public int CurrentRank
	{
		get;
		set;
	}

	/// <summary>
	/// 战斗中获取金币，1个金币等于1个积分
	/// </summary>
	public int BattlePoint
	{
		get {
			return m_BattlePoint;
		}
		set {
			// Assigning the same value fires no event. Any real change, including the drop to 0 in
			// OnDeath, fires BattlePointChange with null args.
			if (this.m_BattlePoint != value)
			{
				this.m_BattlePoint = value;
				Singleton<EventManager>.Instance.FireEvent("BattlePointChange", this, null);
			}
		}
	}
    /// <summary>
    /// 最大被扣除的战斗积分
    /// </summary>
    public int LostBattlePoint
    {
        get;
        set;
    }
	/// <summary>
	/// 杀死自己的人的ID
	/// </summary>
	public int KillerID
	{
		get;
		set;
	}
	/// <summary>
	/// 战斗中拾取道具的次数
	/// </summary>
	public int PickPropCount
	{
		get;
		set;
	}

	/// <summary>
	/// 玩家重生到新角色
	/// </summary>
	/// <param name="configID"></param>
	public void ReLife(int configID)
	{
		// Reloads the role, skill and stats in the same order as the constructor, so the maximums
		// are set before the clamped values. Bomb and effect configs, position, BuffBallNum,
		// BuffBallPower, DeadTime, points and kill counts all carry over.
		this.Cfg = RoleConfig.Get(configID);
		this.SkillCfg = SkillConfig.Get(this.Cfg.Skill);
		this.ModelName = this.Cfg.Char;
		this.MaxBallNum = this.Cfg.MaxBombNum;
		this.MaxBallPower = this.Cfg.MaxBombRange;
		this.BallNum = this.Cfg.DefaultBombNum;
		this.BallPower = this.Cfg.DefaultBombRange;
		this.Speed = this.Cfg.DefaultMoveSpeed;
		this.BuffSpeed = 0;
		this.PropNum = 0;
		this.IsDead = false;
		this.IsDying = false;
		// Uses the current game time, unlike the constructor, which takes the birth time as an
		// argument.
		this.BirthTime = Time.time;
		this.PropSkillType = global::PropSkillType.Needle;
		this.PropNum = 1;
	}

    /// <summary>
    /// 角色死亡
    /// </summary>
    /// <param name="killer">杀死我的主角色</param>
    /// <param name="lostPoint">可被扣除的金币数</param>
	public void OnDeath(Player killer, int lostPoint)
	{
		// Death flags and DeadTime are set even after the battle is over; only the scoring below
		// is skipped then.
		this.IsDying = false;
		this.IsDead = true;
        this.DeadTime = Time.time;
        if (Singleton<BattleDataModel>.Instance.IsOver)
        {
            return;
        }
		// Points never go below 0. With 30 points and lostPoint 50, the result is 0.
		this.BattlePoint = Mathf.Max(0, this.BattlePoint - lostPoint);
        this.ContinuousKillCount = 0;
        this.BeKillCount++;
        // killer is read without a null check, so callers must pass the player who made the kill.
        this.KillerName = killer.PlayerName;
	}
    /// <summary>
    /// 杀死对方获取金钱奖励
    /// </summary>
    /// <param name="deadPlayer"></param>
    /// <param name="getPoint"></param>
    public void OnKill(Player deadPlayer, int getPoint)
    {
        if (Singleton<BattleDataModel>.Instance.IsOver)
        {
            return;
        }
        // Each kill extends the streak, and the streak setter may also raise
        // MaxContinuousKillCount.
        this.ContinuousKillCount++;
        this.KillCount++;
        // The reward is at least KillPlayerMinPoint. With a minimum of 10, getPoint 4 gives 10 and
        // getPoint 25 gives 25.
        int addPoint = getPoint > CommonValue.KillPlayerMinPoint ? getPoint : (int)CommonValue.KillPlayerMinPoint;
		this.BattlePoint += addPoint;
		// Only the Hero unit shows the floating gold display, placed at the victim's position.
		if (UnitType == global::UnitType.Hero) {
            Singleton<EventManager>.Instance.FireEvent("ShowGoldCollect", this, new Vector3ResultEventArgs() { Pos = deadPlayer.position, Point = addPoint });
		}
    }
	/// <summary>
	/// 增加对局积分
	/// </summary>
	/// <param name="isShow">是否飘出积分数字</param>
	public void AddBattlePoint(int addPoint, Vector3 pos, bool isShow = true)
	{
		if (Singleton<BattleDataModel>.Instance.IsOver)
		{
			return;
		}
		this.BattlePoint += addPoint;
		// isShow lets callers add points without the display, and units other than Hero never show
		// it.
		if (this.UnitType == UnitType.Hero && isShow) {
			Singleton<EventManager>.Instance.FireEvent("ShowGoldCollect", this, new Vector3ResultEventArgs() { Pos = pos, Point = addPoint });
		}
	}
}
