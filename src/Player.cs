/*
 * Runs one bomb-laying fighter on a grid arena, either the local Hero or an AI-driven unit.
 * InitData must run first: it stores the PlayerDataModel that almost every other method reads,
 * then builds the controllers and loads the model. Each frame Update keeps the HUD name label and
 * minimap point over the unit, copies its grid cell into DataModel, picks up props, hides it in
 * grass and tracks its last bomb. Pickup, buff and skill methods change DataModel counters and,
 * only for the Hero, fire EventManager events so the UI can follow. Death is staged: OnDying
 * starts a timer that ends in SetDead, and OnDeath scores the kill and schedules either the dead
 * panel (Hero) or OnRelife (others) through a timer kept in delayTimeID.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : Fighter
{
    //The player's ID
    public int ID = -1;
    /// <summary>
    /// Counter shared by every Player instance. Each constructor takes the current value and
    /// advances it, so IDs are unique within a run and start at 10001.
    /// </summary>
    static int id = 10001;

    //The player's name.
    public string PlayerName;


    //The player's random object.
    public System.Random PlayerRandom;

    //The player data just for initialize the varieties.
    public PlayerDataModel DataModel;

    /// <summary>
    /// The most recent bomb this player placed successfully. Update moves it onto the "Bomb" layer
    /// once the player has walked far enough away from it.
    /// </summary>
    protected Bomb lastBomb;
    /// <summary>
    /// True only while stealth was switched on by a skill call. While it is set, the per-frame
    /// grass check in Update cannot turn stealth off.
    /// </summary>
    private bool isStealthSkill = false;

    //The model's material.
    protected List<Material> materials;

    //Public normal shader.
    protected Shader normalShader;

    //Public stealth shader.
    private Shader stealthShader;

    //Public dead shader.
    private Shader deadShader;

    //The delay time id
    uint delayTimeID;

    //Dying state delay time.
    uint dyingDelayTimeID = 0;

    /// <summary>
    /// Player hud prefab.
    /// </summary>
    GameObject nameLblGo = null;
    /// <summary>
    /// Cached transform of the HUD name label. Update creates the label only once both the main
    /// camera and the UI camera exist.
    /// </summary>
    Transform nameLblTF = null;

    /// <summary>
    /// When non-null, OnDying stops this AI, while a Needle rescue and OnRelife restart it.
    /// </summary>
    PlayerAI playerAI;

    /// <summary>
    /// Player mini map location point.
    /// </summary>
    GameObject miniMapPointGo;
    /// <summary>
    /// Cached transform of the minimap marker, created in Update by the same rule as the name
    /// label.
    /// </summary>
    Transform miniMapPointTF = null;

    /// <summary>
    /// The player's character controller.
    /// </summary>
    public CharacterController characterCtrl { get; protected set; }
    /// <summary>
    /// Assigned only for non-Hero units in InitBase, so it stays null for the Hero. That is why
    /// OnDeath and OnRelife check it before toggling it.
    /// </summary>
    public UnityEngine.NavMeshAgent NavMeshAgent { get; private set; }


    /// <summary>
    /// The two effects shown while dying. ClearDying releases them by marking them IsDead and
    /// dropping the reference.
    /// </summary>
    FxNode dyingFxNode1 = null;
    FxNode dyingFxNode2 = null;
    /// <summary>
    /// The effect shown while TotalSpeed is at or above the top speed. Update creates and releases
    /// it; Dispose also releases it.
    /// </summary>
    FxNode playerTopSpeedFxNode = null;

    /// <summary>
    /// Role effect attached in LoadModel when the config provides one; Dispose releases it.
    /// </summary>
    FxNode roleFx = null;

    /// <summary>
    /// Assigns the ID, seeds the per-player random generator and picks a name: the Hero uses the
    /// locally stored name and all other units get a generated one.
    /// </summary>
    public Player(UnitType type)
        : base(type)
    {
        // Post-increment: the first player gets 10001 and leaves the counter at 10002.
        this.ID = Player.id++;
        // Seeding with the ID makes each player's random sequence repeat for the same ID.
        this.PlayerRandom = new System.Random(this.ID);

        //set the player's name
        if (this is Hero)
            this.PlayerName = LocalDataMgr.PlayerName;
        else
            this.PlayerName = StrUtil.GetName();
    }

    /// <summary>
    /// The order matters. DataModel must be set before InitBase, which reads CellX/CellZ, and
    /// before LoadModel, which reads ModelName. Any arg that is not a PlayerDataModel leaves
    /// DataModel null, and InitBase fails on its first access to it.
    /// </summary>
    public override void InitData<T>(T arg)
    {
        this.DataModel = arg as PlayerDataModel;

        this.InitBase();

        this.LoadModel();

        // The model is added at the config scale, turned 180 degrees about Y, and its container
        // tree is put on the "Char" layer.
        this.AddResModelToContainer(this.DataModel.Cfg.Scale);
        this.modelContainerTF.Rotate(new Vector3(0, 180, 0));
        this.SetLayer(this.modelContainerTF, LayerMask.NameToLayer("Char"));
    }

    protected override void InitBase()
    {
        base.InitBase();

        // The spawn point is the world position of the model's starting cell, raised by
        // PlayerOffset.
        m_bornPosition = Singleton<SceneInterface>.Instance.CellPosToVector3(this.DataModel.CellX, this.DataModel.CellZ) + new Vector3(0, CommonValue.PlayerOffset, 0);

        _modelContainer.name = "Player";

        //player add a character controllor
        this.characterCtrl = _modelContainer.AddComponent<CharacterController>();
        // The capsule is centred at 0.42 with height 0.84, so it spans local y 0 to 0.84. The
        // radius 0.2 is also used by Update's bomb-clearance distance.
        this.characterCtrl.slopeLimit = 1;
        this.characterCtrl.stepOffset = 0;
        this.characterCtrl.center = new Vector3(0, 0.42f, 0);
        this.characterCtrl.radius = 0.2f;
        this.characterCtrl.height = 1 * 0.84f;

        // The Hero moves through DoSimpleMove and the CharacterController, while other units get a
        // NavMeshAgent. An agent that already exists on the container is reused without being
        // reconfigured.
        if (this.Type != UnitType.Hero)
        {
            this.NavMeshAgent = _modelContainer.GetComponent<UnityEngine.NavMeshAgent>();
            if (this.NavMeshAgent == null)
            {
                this.NavMeshAgent = _modelContainer.AddComponent<UnityEngine.NavMeshAgent>();
                this.NavMeshAgent.radius = 0.01f;
                this.NavMeshAgent.height = 1;
                // The very large acceleration and angular speed make a new agent reach full speed
                // and turn almost at once.
                this.NavMeshAgent.acceleration = 100000000;
                this.NavMeshAgent.angularSpeed = 100000000;
                this.NavMeshAgent.stoppingDistance = 0.15f;
            }
        }
    }

    //Load the player's model.
    protected override void LoadModel()
    {
        base.LoadModel();

        // The resource name comes from DataModel.ModelName, and the model instance comes from the
        // shared resource pool.
        this.m_resName = DataModel.ModelName;
        this._resModel = Singleton<GameResPool>.Instance.GetPlayerUnitRes(this.m_resName);

        // A role effect is attached only when both the config and its resource are present.
        if (DataModel.RoleFxCfg != null && DataModel.RoleFxCfg.Res != null)
        {
            roleFx = Singleton<FxManager>.Instance.Add(this.modelContainerTF, DataModel.RoleFxCfg.Res, FxType.PipeLine);
        }


        //init the player's materials
        if (!Singleton<PlayerMgr>.Instance.PlayerModelMats.TryGetValue(this.ResModel, out materials))
        {
            // Material lists are cached per resource model in PlayerMgr.PlayerModelMats. Players
            // using the same ResModel get the same list instance, so a shader set through one
            // player's list is seen through the others.
            materials = new List<Material>(this.ResModel.GetComponentInChildren<SkinnedMeshRenderer>().materials);

            Singleton<PlayerMgr>.Instance.PlayerModelMats.Add(this.ResModel, this.materials);
        }
        // Every cached material is reset to the normal shader on load, whatever shader a previous
        // user of the list left on it.
        for (int i = 0; i < materials.Count; ++i)
        {
            this.materials[i].shader = Singleton<GameResMgr>.Instance.NormalShader;
        }
        this.normalShader = Singleton<GameResMgr>.Instance.NormalShader;
        this.stealthShader = Singleton<GameResMgr>.Instance.StealthShader;
        this.deadShader = Singleton<GameResMgr>.Instance.DeadShader;

        // The animator is read from the loaded model, and the behaviour-tree data and manager are
        // built only after the model exists.
        this.animator = _resModel.GetComponent<Animator>();
        this.bhTreeData = new FighterBHTreeData(this);
        this.bhTreeMgr = new BHTreeManager(this);
    }

    public override void Update()
    {
        //lblTF must change by camera
        if (Camera.main != null && UICamera.currentCamera != null && nameLblGo == null)
        {
            // The label is fetched once and its text set once, so a later change to PlayerName is
            // not shown.
            nameLblGo = BattlePanel.Instance.GetNameLbl();
            nameLblGo.GetComponent<UILabel>().text = PlayerName;
            nameLblTF = nameLblGo.transform;
        }
        if (Camera.main != null && UICamera.currentCamera != null && nameLblTF != null)
        {
            // World position goes to screen space, depth is zeroed, and nameYOffset is added. The
            // UI camera then maps the result back into UI world space.
            Vector3 vl = Camera.main.WorldToScreenPoint(this.position);
            vl.z = 0;
            nameLblTF.position = UICamera.currentCamera.ScreenToWorldPoint(vl + new Vector3(0, CommonValue.nameYOffset, 0));
        }

        //mini map point must change by camera
        if (Camera.main != null && UICamera.currentCamera != null && miniMapPointGo == null)
        {
            miniMapPointGo = BattlePanel.Instance.GetMiniMapPoint(this.DataModel.UnitType);
            miniMapPointTF = miniMapPointGo.transform;
        }
        if (Camera.main != null && UICamera.currentCamera != null && miniMapPointTF != null)
        {
            // Example: position (12.5, 0, 8.5) minus (0.5, 0, -0.5) gives (12, 0, 9). That maps to
            // x = 12/24*249 = 124.5 and y = 9/16*165 = 92.8125 in the marker's local space.
            Vector3 offsetPos = this.position - new Vector3(0.5f, 0, -0.5f);
            Vector2 p = new Vector2(offsetPos.x / 24f * 249, offsetPos.z / 16f * 165);
            miniMapPointTF.localPosition = new Vector3(p.x, p.y, 0);
        }

        // base.Update runs after the HUD sync and before the grid logic below.
        base.Update();

        // Grid work (cell sync, prop pickup, grass, bomb layer) runs only for a player that is
        // neither dying nor dead.
        if (!this.DataModel.IsDying && !this.DataModel.IsDead)
        {
            int cx = 0;
            int cz = 0;
            // The cell is recomputed from the world position each frame. Other methods such as
            // CreateBomb and CastPickUpSkill read DataModel.CellX/CellZ.
            Singleton<SceneInterface>.Instance.GetCell(this.position, ref cx, ref cz);
            this.DataModel.CellX = cx;
            this.DataModel.CellZ = cz;

            // At most one prop is picked up per frame: the first prop in list order on this cell
            // that is not flying.
            for (int i = 0; i < Singleton<SceneMgr>.Instance.Props.Count; ++i)
            {
                if (Singleton<SceneMgr>.Instance.Props[i].DataModel.CellX == cx && Singleton<SceneMgr>.Instance.Props[i].DataModel.CellZ == cz
                    && !Singleton<SceneMgr>.Instance.Props[i].DataModel.IsFlying)
                {
                    Singleton<SceneMgr>.Instance.PickUpProp(this, Singleton<SceneMgr>.Instance.Props[i]);
                    break;
                }
            }

            // A linear scan of the grass cells. The result feeds SetStealth as a non-skill call,
            // so it is ignored while skill stealth is active.
            bool inGrass = false;
            for (int i = 0; i < Singleton<SceneInterface>.Instance.GrassMapCellList.Count; ++i)
            {
                if (Singleton<SceneInterface>.Instance.GrassMapCellList[i].m_cellX == cx && Singleton<SceneInterface>.Instance.GrassMapCellList[i].m_cellZ == cz)
                {
                    inGrass = true;
                    break;
                }
            }

            SetStealth(inGrass, false);

            //each bomb creation is updated for re-roller the bomb layer.
            if (this.lastBomb != null && this.lastBomb.m_blIsAlive && this.lastBomb.modelContainerTF != null)
            {
                // Two conditions must both hold: a different cell, and a horizontal distance
                // greater than 0.5 + radius + 0.1. With radius 0.2 that threshold is 0.8. Until
                // then the bomb keeps the layer it was created with.
                if (cx != this.lastBomb.DataModel.CellX || cz != this.lastBomb.DataModel.CellZ)
                {
                    Vector2 p1 = new Vector2(this.lastBomb.position.x, this.lastBomb.position.z);
                    Vector2 p2 = new Vector2(this.position.x, this.position.z);
                    if (Vector2.Distance(p1, p2) > 0.5f + this.characterCtrl.radius + 0.1f)
                    {
                        // The layer is written only when it differs, so it is set once.
                        if (this.lastBomb.modelContainerTF.gameObject.layer != LayerMask.NameToLayer("Bomb"))
                        {
                            this.lastBomb.modelContainerTF.gameObject.layer = LayerMask.NameToLayer("Bomb");
                        }
                    }
                }
            }
        }

        // A dying player is finished off when another player that is alive and not dying stands on
        // its cell. That player's ID becomes the KillerID passed on through SetDead.
        if (this.DataModel.IsDying && !this.DataModel.IsDead)
        {
            // Be killed
            for (int i = 0; i < Singleton<PlayerMgr>.Instance.OtherPlayers.Count; ++i)
            {
                if (this.ID != Singleton<PlayerMgr>.Instance.OtherPlayers[i].ID && !Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.IsDying
                    && !Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.IsDead
                    && Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.CellX == this.DataModel.CellX
                    && Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.CellZ == this.DataModel.CellZ)
                {
                    this.DataModel.KillerID = Singleton<PlayerMgr>.Instance.OtherPlayers[i].ID;
                    SetDead();
                }
            }
        }

        // The top-speed effect is created once on reaching PlayerTopSpeed and released as soon as
        // TotalSpeed drops below it.
        if (DataModel.TotalSpeed >= CommonValue.PlayerTopSpeed)
        {
            if (playerTopSpeedFxNode == null)
            {
                playerTopSpeedFxNode = Singleton<FxManager>.Instance.Add(this.modelContainerTF, "fx_tiaoyue02", FxType.PipeLine);
            }
        }
        else
        {
            if (playerTopSpeedFxNode != null)
            {
                playerTopSpeedFxNode.IsDead = true;
                playerTopSpeedFxNode = null;
            }
        }
    }

    /// <summary>
    /// Player's simple move, and no ai cost.
    /// </summary>
    /// <param name="dir"></param>
    public void DoSimpleMove(Vector3 dir)
    {
        // Movement is ignored while dying, dead or flying.
        if (this.DataModel.IsDying || this.DataModel.IsDead || this.DataModel.IsFlying)
        {
            return;
        }

        // The direction is straightened by MathUtil before the model is turned to face it.
        dir = MathUtil.MakeStraight(dir);

        this.modelContainerTF.rotation = Quaternion.LookRotation(dir);

        RaycastHit ht;
        // The ray starts 0.5 above the feet and reaches up to 1 unit forward. A hit counts only
        // within 0.5 of the origin, and only then is the direction adjusted by CheckMoveDir.
        if (Physics.Raycast(this.position + new Vector3(0, 0.5f, 0), this.modelContainerTF.forward, out ht, 1)
            && Vector3.Distance(this.position + new Vector3(0, 0.5f, 0), ht.point) <= 0.5f)
        {
            dir = MathUtil.CheckMoveDir(dir);
        }

        // The direction is normalised after any adjustment, so speed equals TotalSpeed. SimpleMove
        // takes units per second, ignores y and applies gravity.
        dir = dir.normalized;

        this.characterCtrl.SimpleMove(dir * DataModel.TotalSpeed);
    }

    /// <summary>
    /// Create a bomb
    /// </summary>
    /// <returns></returns>
    public CreateBombResult CreateBomb(out Bomb newBomb)
    {
        // newBomb is null on every failure path.
        newBomb = null;

        // Invalid covers dying, dead, or reaching the limit. With TotalBallNum 2 and two of this
        // player's bombs counted by BombMgr, the result is Invalid.
        if (this.DataModel.IsDying || this.DataModel.IsDead || Singleton<BombMgr>.Instance.GetPlayerBombCount(this.ID) >= this.DataModel.TotalBallNum)
        {
            return CreateBombResult.Invalid;
        }

        newBomb = Singleton<BombMgr>.Instance.CreateBomb(this.ID, this.DataModel.CellX, this.DataModel.CellZ, this.DataModel.TotalBallPower, this.DataModel.IsBallStealth, this.DataModel.BombCfg, this.DataModel.BombFxCfg);

        // A null from BombMgr.CreateBomb is reported as Repetition, separate from Invalid.
        if (newBomb == null)
        {
            return CreateBombResult.Repetition;
        }
        // Only a successfully created bomb becomes lastBomb.
        this.lastBomb = newBomb;
        return CreateBombResult.OK;
    }

    public void PickUpAddBombNum()
    {
        // The base BallNum is raised, but the Hero's UI event carries TotalBallNum, the value
        // CreateBomb checks.
        this.DataModel.BallNum++;
        if (this.Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("BallNumChange", this, new IntResultEventArgs { Result = this.DataModel.TotalBallNum });
        }
    }

    public void PickUpAddPowerNum()
    {
        // The base BallPower is raised, and the Hero's event reports TotalBallPower.
        this.DataModel.BallPower++;

        if (this.Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("BallPowerChange", this, new IntResultEventArgs { Result = this.DataModel.TotalBallPower });
        }
    }

    /// <summary>
    /// Let buff set the bombl num
    /// </summary>
    public void SetBuffBallNum(int newNum)
    {
        // The buff count is overwritten, not added to; the Hero is sent the resulting
        // TotalBallNum.
        this.DataModel.BuffBallNum = newNum;

        if (this.Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("BallNumChange", this, new IntResultEventArgs { Result = this.DataModel.TotalBallNum });
        }
    }

    /// <summary>
    /// Let buff set the bomb power
    /// </summary>
    public void SetBuffBallPower(int newNum)
    {
        // The buff power is overwritten; the Hero is sent the resulting TotalBallPower.
        this.DataModel.BuffBallPower = newNum;

        if (this.Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("BallPowerChange", this, new IntResultEventArgs { Result = this.DataModel.TotalBallPower });
        }
    }

    /// <summary>
    /// Let buff set the character speed
    /// </summary>
    public void SetBuffSpeed(float newNum)
    {
        // The buff speed is overwritten; the Hero is sent the resulting TotalSpeed.
        this.DataModel.BuffSpeed = newNum;

        if (this.Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("SpeedChange", this, new FloatResultEventArgs { Result = this.DataModel.TotalSpeed });
        }
    }

    public void PickUpAddHuDunSkill()
    {

        // Each PickUpAdd...Skill replaces whatever prop skill was held and resets the charge count
        // (HuDun 1, JiaoShui 3, Kuangbao 1, GhostTrap 3, Needle 1). The first event string is
        // passed to the UI as given; Needle passes three comma-separated names.
        this.DataModel.PropSkillType = PropSkillType.HuDun;
        this.DataModel.PropNum = 1;

        if (this.Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("PropTypeChange", this, new StringResultEventArgs { Result = "z-jineng3" });
            Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs { Result = this.DataModel.PropNum });
        }
    }

    public void PickUpAddJiaoShuiSkill()
    {
        this.DataModel.PropSkillType = PropSkillType.JiaoShui;
        this.DataModel.PropNum = 3;
        if (this.Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("PropTypeChange", this, new StringResultEventArgs { Result = "z-jineng10" });
            Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs { Result = this.DataModel.PropNum });
        }
    }

    public void PickUpAddKuangbaoSkill()
    {
        this.DataModel.PropSkillType = PropSkillType.Kuangbao;
        this.DataModel.PropNum = 1;
        if (this.Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("PropTypeChange", this, new StringResultEventArgs { Result = "z-jineng11" });
            Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs { Result = this.DataModel.PropNum });
        }
    }

    public void PickUpAddGhostTrapSkill()
    {
        this.DataModel.PropSkillType = PropSkillType.GhostTrap;
        this.DataModel.PropNum = 3;
        if (this.Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("PropTypeChange", this, new StringResultEventArgs { Result = "z-jineng6" });
            Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs { Result = this.DataModel.PropNum });
        }
    }

    public void PickUpAddNeedleSkill()
    {
        this.DataModel.PropSkillType = PropSkillType.Needle;
        this.DataModel.PropNum = 1;
        if (this.Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("PropTypeChange", this, new StringResultEventArgs { Result = "z-jinenganniu4,z-jinenganniu5,z-jinenganniu6" });
            Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs { Result = this.DataModel.PropNum });
        }
    }

    public bool CastPickUpSkill()
    {
        // Returns false when dead or out of charges. Dying is not blocked here, because Needle
        // needs it.
        if (!this.DataModel.IsDead)
        {
            if (this.DataModel.PropNum > 0)
            {
                switch (this.DataModel.PropSkillType)
                {
                    case PropSkillType.JiaoShui:
                        // JiaoShui and GhostTrap spend a charge only if CreateProp accepts the
                        // prop on this cell. The method still returns true either way.
                        if (Singleton<SceneMgr>.Instance.CreateProp(this.ID, this.DataModel.CellX, this.DataModel.CellZ, PropConfig.Get((int)PropID.JiaoShui)))
                        {
                            this.DataModel.PropNum -= 1;
                        }
                        break;

                    case PropSkillType.GhostTrap:
                        if (Singleton<SceneMgr>.Instance.CreateProp(this.ID, this.DataModel.CellX, this.DataModel.CellZ, PropConfig.Get((int)PropID.GhostTrap)))
                        {
                            this.DataModel.PropNum -= 1;
                        }
                        break;

                    case PropSkillType.HuDun:
                        // HuDun and Kuangbao always spend a charge and apply their buff at once.
                        this.DataModel.PropNum -= 1;
                        EatHuDun();
                        break;

                    case PropSkillType.Kuangbao:
                        this.DataModel.PropNum -= 1;
                        EatKuangbao();
                        break;

                    case PropSkillType.Needle:
                        // Needle acts only while dying. It spends the charge, cancels the dying
                        // effects and timer, returns to idle and restarts the AI. When not dying,
                        // nothing is spent, but the method still returns true.
                        if (this.DataModel.IsDying)
                        {
                            this.DataModel.PropNum--;
                            ClearDying();
                            this.PlayAction("idle");

                            this.DataModel.IsDying = false;

                            if (this.Type == UnitType.Hero)
                            {
                                Singleton<EventManager>.Instance.FireEvent("HeroDying", this, new BoolResultEventArgs { Result = false });
                            }

                            Singleton<FxManager>.Instance.Add(this.modelContainerTF, "fx_beipaopaokunzhu_03", FxType.SingleWithoutFactor, 3);

                            if (playerAI != null)
                            {
                                playerAI.StartAI();
                            }
                        }
                        break;
                    // An unknown skill type logs an error and returns false, before the sound and
                    // the charge event.
                    default:
                        Debug.LogError("CastPickUpSkill");
                        return false;
                }

                // Only the Hero hears the use sound and gets the updated charge count.
                if (this.Type == UnitType.Hero)
                {
                    SoundManager.instance.PlayEffectSound(SoundType.UseProp);

                    Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs { Result = this.DataModel.PropNum });
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        return false;

    }

    public bool CastHeroSkill()
    {
        if (!this.DataModel.IsDying && !this.DataModel.IsDead)
        {
            // The request goes to SkillMgr, and its answer is returned; dying or dead players get
            // false.
            return Singleton<SkillMgr>.Instance.ReqCastSkill(this.DataModel.SkillCfg, this);
        }
        return false;
    }

    public void EatHuDun()
    {
        Singleton<BuffMgr>.Instance.AddBuff(this.ID, (int)BuffEnum.HuDun);
    }

    public void EatKuangbao()
    {
        BuffConfig cfg = BuffConfig.Get((int)BuffEnum.Kuangbao);
        // BuffTime is in milliseconds: 5000 gives an effect lasting 5 seconds.
        Singleton<FxManager>.Instance.Add(this.modelContainerTF, "fx_kuangbao01", FxType.SingleWithoutFactor, cfg.BuffTime / 1000.0f);
        // The speed argument is the gap to top speed. With PlayerTopSpeed 8 and Speed 5 it is 3,
        // so Speed plus the argument equals the top speed.
        Singleton<BuffMgr>.Instance.AddBuff(this.ID, (int)BuffEnum.Kuangbao, (int)CommonValue.PlayerTopBallNum, (int)CommonValue.PlayerTopBallPower, CommonValue.PlayerTopSpeed - this.DataModel.Speed);
    }

    public void EatJiaoShui()
    {
        SoundManager.instance.PlayEffectSound(SoundType.EatJiaoShui);

        // The speed argument 1f - Speed makes Speed plus the argument equal 1. With Speed 3 it is
        // -2.
        Singleton<BuffMgr>.Instance.AddBuff(this.ID, (int)BuffEnum.JiaoShui, 0, 0, 1f - this.DataModel.Speed);
    }

    public void EatGhostTrap()
    {
        SoundManager.instance.PlayEffectSound(SoundType.EatGhostTrap);

        Singleton<BuffMgr>.Instance.AddBuff(this.ID, (int)BuffEnum.BeDizzying);
    }

    public void EatShoeAddSpeed()
    {
        // A shoe raises the base Speed permanently, unlike the buff speed, which SetBuffSpeed
        // overwrites.
        this.DataModel.Speed += CommonValue.ShoeAddSpeed;
        if (this.Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("SpeedChange", this, new FloatResultEventArgs { Result = this.DataModel.TotalSpeed });
        }
    }

    public void OnDying(int killerID)
    {
        // Hits are ignored while invincible, dying or dead, so repeated hits do not restart the
        // dying timer.
        if (this.DataModel.IsInvincible || this.DataModel.IsDying || this.DataModel.IsDead)
            return;

        this.DataModel.KillerID = killerID;

        dyingFxNode1 = Singleton<FxManager>.Instance.Add(this.modelContainerTF, "fx_beipaopaokunzhu_01", FxType.SingleWithoutFactor, 3);
        dyingFxNode2 = Singleton<FxManager>.Instance.Add(this.modelContainerTF, "fx_beipaopaokunzhu_02", FxType.SingleWithoutFactor, 3);
        // After DyingTime the timer calls SetDead, unless ClearDying deletes it first, for example
        // through a Needle rescue.
        dyingDelayTimeID = TimerHeap.AddTimer(CommonValue.DyingTime, 0, SetDead);

        // The player loses the floor of half its points: 7 - ceil(3.5) = 3, and 0 loses 0.
        this.DataModel.LostBattlePoint = this.DataModel.BattlePoint - Mathf.CeilToInt(this.DataModel.BattlePoint / 2.0f);

        this.DataModel.IsDying = true;
        if (this.Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("HeroDying", this, new BoolResultEventArgs { Result = true });

            this.PlayAction("struggle");

            // The Hero's model is turned to yaw 180 while struggling.
            this.modelContainerTF.eulerAngles = new Vector3(0, 180, 0);
        }

        if (playerAI != null)
        {
            // The AI is stopped so it does not act while dying.
            playerAI.StopAI(true);
        }
    }

    public void ClearDying()
    {
        // Safe to call repeatedly: each node is released only if present, and the timer ID is
        // zeroed after deletion.
        if (dyingFxNode1 != null)
        {
            dyingFxNode1.IsDead = true;
            dyingFxNode1 = null;
        }
        if (dyingFxNode2 != null)
        {
            dyingFxNode2.IsDead = true;
            dyingFxNode2 = null;
        }

        TimerHeap.DelTimer(dyingDelayTimeID);
        dyingDelayTimeID = 0;
    }

    void SetDead()
    {
        // Reached from the dying timer or from Update's finish-off check. It clears the dying
        // state, then hands KillerID to the behaviour-tree data.
        ClearDying();
        this.BHTreeData.SetDead(DataModel.KillerID);
    }

    /// <summary>
    /// Player dead
    /// </summary>
    /// <param name="killerID">the id of the killer</param>
    public virtual void OnDeath(int killerID)
    {
        // killer is used without a null check below, so killerID must resolve to a player; in a
        // self-kill it is this player.
        Player killer = Singleton<PlayerMgr>.Instance.GetPlayer(killerID);

        // Ending a streak of three or more kills gives the killer a shutdown message and
        // StopContinusKillPoint.
        if (this.DataModel.ContinuousKillCount >= 3)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg(
                killer.PlayerName + killer.DataModel.KillCount + "ShutDown"
                , killer.PlayerName
                , this.PlayerName
                , "z-zhongjie"
                , "ShutDown");

            killer.DataModel.AddBattlePoint((int)CommonValue.StopContinusKillPoint, Vector3.zero);
        }

        // The death is recorded with the lost points before this player's buffs are cleared.
        this.DataModel.OnDeath(killer, this.DataModel.LostBattlePoint);

        if (this.Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("HeroDying", this, new BoolResultEventArgs { Result = false });
        }

        Singleton<BuffMgr>.Instance.ClearByPlayerID(ID);

        // The branch for a kill by another player: the killer gets the points and streak tips,
        // nearby cells get dropped props, and the first kill of the battle is announced.
        if (this.ID != killerID)
        {
            SoundManager.instance.PlayEffectSound(SoundType.Poke);

            killer.DataModel.OnKill(this, this.DataModel.LostBattlePoint);
            // The soul effect is shown only when the killer is the current Hero.
            if (killerID == Singleton<PlayerMgr>.Instance.CurHero.ID)
                Singleton<FxManager>.Instance.CreateFlySoul(this, killer);

            KillTipsConfig item = null;
            Dictionary<int, KillTipsConfig> tipsCfg = KillTipsConfig.Get();
            foreach (KeyValuePair<int, KillTipsConfig> lst in tipsCfg)
            {
                // Takes the last entry whose StartCount is at or below the killer's streak and
                // stops at the first larger one. This relies on the table enumerating in ascending
                // StartCount. Example: StartCounts 2, 3, 5 with a streak of 4 select 3.
                if (killer.DataModel.ContinuousKillCount >= lst.Value.StartCount)
                    item = lst.Value;
                else
                    break;
            }

            if (item != null)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg(
                    killer.PlayerName + killer.DataModel.KillCount
                    , killer.PlayerName
                    , this.PlayerName
                    , item.Res
                    , item.Sound);

                killer.DataModel.AddBattlePoint(item.Point, Vector3.zero);
            }

            List<GridCell> cl = new List<GridCell>();
            Singleton<SceneInterface>.Instance.GetStandRange(this.position, cl, CommonValue.KillDropPropRange);
            Singleton<SceneMgr>.Instance.CreateBeKilledProp(this.ID, cl, this.DataModel);

            // The battle-wide kill count makes the first kill announce "FB" and award
            // FirstBloodPoint.
            Singleton<BattleDataModel>.Instance.KillCount++;

            if (Singleton<BattleDataModel>.Instance.KillCount == 1)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg(
                    killer.PlayerName + killer.DataModel.KillCount + "FB"
                    , killer.PlayerName
                    , this.PlayerName
                    , "z-diyidixue"
                    , "FB");

                killer.DataModel.AddBattlePoint((int)CommonValue.FirstBloodPoint, Vector3.zero);
            }
        }
        else
        {
            // A self-kill scores nobody and drops point props within DeadDropPropRange instead.
            List<GridCell> cl = new List<GridCell>();
            Singleton<SceneInterface>.Instance.GetStandRange(this.position, cl, CommonValue.DeadDropPropRange);
            Singleton<SceneMgr>.Instance.CreatePointProp(this.ID, cl, this.DataModel);
        }
        //material change

        for (int i = 0; i < this.materials.Count; ++i)
        {
            // The dead shader goes on the shared material list; OnRelife restores the normal
            // shader.
            this.materials[i].shader = this.deadShader;
        }

        // The death sound follows the config ID, with a default for any other ID.
        switch (DataModel.Cfg.Id)
        {
            case (int)TiledmapPlayeridConfig.Pink:
                SoundManager.instance.PlayEffectSound(SoundType.PinkDeath);
                break;
            case (int)TiledmapPlayeridConfig.Yellow:
                SoundManager.instance.PlayEffectSound(SoundType.YellowDeath);
                break;
            case (int)TiledmapPlayeridConfig.Violet:
                SoundManager.instance.PlayEffectSound(SoundType.VioletDeath);
                break;
            case (int)TiledmapPlayeridConfig.Blue:
                SoundManager.instance.PlayEffectSound(SoundType.BlueDeath);
                break;
            case (int)TiledmapPlayeridConfig.Green:
                SoundManager.instance.PlayEffectSound(SoundType.GreenDeath);
                break;
            case (int)TiledmapPlayeridConfig.Red:
                SoundManager.instance.PlayEffectSound(SoundType.RedDeath);
                break;
            default:
                SoundManager.instance.PlayEffectSound(SoundType.DefaultDeath);
                break;
        }
        //let the player closedown
        Singleton<FxManager>.Instance.Add(this.modelContainerTF, "fx_beipaopaokunzhu_03", FxType.SingleWithoutFactor, 3);

        //play the dead action.
        this.PlayAction("dead");

        // The agent is disabled while dead and re-enabled in OnRelife.
        if (NavMeshAgent != null)
            NavMeshAgent.enabled = false;

        // Both timers store their ID in delayTimeID, so OnRelife and Dispose can cancel whichever
        // one is pending.
        if (this.Type == UnitType.Hero)
        {
            this.delayTimeID = TimerHeap.AddTimer(CommonValue.ShowDeadPanelTime, 0, ShowDeadPanel);
        }
        else
        {
            this.delayTimeID = TimerHeap.AddTimer(CommonValue.RelifeTime, 0, DoRelife);
        }
    }

    private void ShowDeadPanel()
    {
        // The panel shows survival time rounded up: 42.3 seconds becomes 43. It is skipped once
        // the battle is over.
        TimerHeap.DelTimer(this.delayTimeID);
        if (!Singleton<BattleDataModel>.Instance.IsOver)
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.DeadPanel, Mathf.CeilToInt(this.DataModel.DeadTime - this.DataModel.BirthTime));
    }

    void DoRelife()
    {
        if (!Singleton<BattleDataModel>.Instance.IsOver)
        {
            // Random.Range with ints excludes the maximum: (0, 2) gives 0 or 1 for a coin flip,
            // and (0, 6) indexes roleIDs 0–5. The random pick can equal the current config, in
            // which case OnRelife keeps the model.
            OnRelife(UnityEngine.Random.Range(0, 2) > 0 ? (int)CommonValue.roleIDs[UnityEngine.Random.Range(0, 6)] : this.DataModel.Cfg.Id);
        }
    }


    /// <summary>
    /// Player relife when the player dead.
    /// </summary>
    public virtual void OnRelife(int configID)
    {
        // Pending death and dying timers are cancelled first, so neither fires on the revived
        // player.
        TimerHeap.DelTimer(this.delayTimeID);

        TimerHeap.DelTimer(dyingDelayTimeID);
        dyingDelayTimeID = 0;
        this.BHTreeData.ReLife();

        // The old config ID is kept so the model is rebuilt only when ReLife switches to a
        // different config.
        int oldConfigID = DataModel.Cfg.Id;

        this.DataModel.ReLife(configID);
        if (oldConfigID != configID)
            ChangeModel();

        //recover the shader
        for (int i = 0; i < this.materials.Count; ++i)
        {
            // Restores the normal shader set to the dead shader in OnDeath.
            this.materials[i].shader = this.normalShader;
        }

        // Picks a random spawn cell; BornMapCellList must be non-empty, since Range(0, 0) returns
        // 0 and index 0 would not exist.
        int id = UnityEngine.Random.Range(0, Singleton<SceneInterface>.Instance.BornMapCellList.Count);

        //let's put the player randomly on a born cell
        this.position = Singleton<SceneInterface>.Instance.CellPosToVector3(Singleton<SceneInterface>.Instance.BornMapCellList[id].m_cellX,
            Singleton<SceneInterface>.Instance.BornMapCellList[id].m_cellZ);

        int cx = 0;
        int cz = 0;
        // The cell is read back from the new position so DataModel.CellX/CellZ match it.
        Singleton<SceneInterface>.Instance.GetCell(this.position, ref cx, ref cz);
        this.DataModel.CellX = cx;
        this.DataModel.CellZ = cz;

        Singleton<FxManager>.Instance.Add(this.position, "fx_fuhuo", FxType.SingleWithoutFactor, 1);
        // The revived player gets the Invincible buff on arrival.
        Singleton<BuffMgr>.Instance.AddBuff(this.ID, (int)BuffEnum.Invincible);

        this.PlayAction("idle");

        if (NavMeshAgent != null)
            NavMeshAgent.enabled = true;

        // Only UnitType.Player restarts its AI here; the Hero and other types do not.
        if (this.Type == UnitType.Player && playerAI != null) playerAI.StartAI();
    }

    protected void ChangeModel()
    {
        // The old resource goes back to the pool before the new one is fetched, then it is added
        // at the new config's scale.
        base.ReturnResToPool();
        this.m_resName = DataModel.ModelName;
        this._resModel = Singleton<GameResPool>.Instance.GetPlayerUnitRes(this.m_resName);

        this.AddResModelToContainer(this.DataModel.Cfg.Scale);

        //init the player's materials
        if (!Singleton<PlayerMgr>.Instance.PlayerModelMats.TryGetValue(this.ResModel, out materials))
        {
            // Materials come from the same per-model cache as in LoadModel, but their shaders are
            // not reset here; OnRelife does that right after calling this.
            materials = new List<Material>(this.ResModel.GetComponentInChildren<SkinnedMeshRenderer>().materials);

            Singleton<PlayerMgr>.Instance.PlayerModelMats.Add(this.ResModel, this.materials);
        }

        // Only the animator is refreshed; the behaviour-tree objects built in LoadModel are kept.
        this.animator = _resModel.GetComponent<Animator>();
    }

    /// <summary>
    /// Set player stealth. can't move when isSkill is true
    /// </summary>
    /// <param name="stealth"></param>
    public void SetStealth(bool beStealth, bool isSkill = false)
    {
        // Non-skill calls cannot override skill stealth. A skill call can set it or clear it.
        if (isStealthSkill && !isSkill)
        {
            return;
        }

        // SetStealth(true, true) locks stealth on, and SetStealth(false, true) clears the lock so
        // the grass check rules again.
        isStealthSkill = isSkill && beStealth;

        // Visuals change only when the stealth state actually flips.
        if (this.DataModel.IsStealth != beStealth)
        {
            this.DataModel.IsStealth = beStealth;
            if (beStealth)
            {
                // The Hero sees itself with the stealth shader, while other units are hidden
                // entirely along with their label. These steps run inside the per-material loop,
                // so a model with no materials flips IsStealth with no visual change.
                for (int i = 0; i < this.materials.Count; ++i)
                {
                    if (DataModel.UnitType == UnitType.Hero)
                        this.materials[i].shader = this.stealthShader;
                    else
                    {
                        ResModel.SetActive(false);

                        if (nameLblGo != null)
                        {
                            nameLblGo.SetActive(false);
                        }

                        // The crown follows whichever player is at index 0 of OtherPlayers.
                        if (Singleton<PlayerMgr>.Instance.OtherPlayers[0].ID == this.ID)
                            BattlePanel.Instance.crownTF.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // Reverses the steps above; the crown is re-shown only if it is currently
                // inactive.
                for (int i = 0; i < this.materials.Count; ++i)
                {
                    if (DataModel.UnitType == UnitType.Hero)
                        this.materials[i].shader = this.normalShader;
                    else
                    {
                        ResModel.SetActive(true);

                        if (nameLblGo != null)
                        {
                            nameLblGo.SetActive(true);
                        }
                        if (Singleton<PlayerMgr>.Instance.OtherPlayers[0].ID == this.ID && !BattlePanel.Instance.crownTF.gameObject.activeSelf)
                            BattlePanel.Instance.crownTF.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    public override void Dispose()
    {
        // Base cleanup runs first, then pending timers, the HUD objects (destroyed immediately)
        // and the effects this player owns are released.
        base.Dispose();

        // delayTimeID is deleted here but not zeroed, unlike dyingDelayTimeID.
        if (this.delayTimeID != 0)
            TimerHeap.DelTimer(this.delayTimeID);

        if (dyingDelayTimeID != 0)
        {
            TimerHeap.DelTimer(dyingDelayTimeID);
            dyingDelayTimeID = 0;
        }

        if (this.nameLblGo != null)
        {
            Object.DestroyImmediate(this.nameLblGo);
        }

        if (this.miniMapPointGo != null)
        {
            Object.DestroyImmediate(this.miniMapPointGo);
        }

        if (playerTopSpeedFxNode != null)
        {
            playerTopSpeedFxNode.IsDead = true;
            playerTopSpeedFxNode = null;
        }

        if (roleFx != null)
        {
            roleFx.IsDead = true;
            roleFx = null;
        }


    }

}
