/*
 * Runs timed skill effects for a Player. The owner calls Begin once and then Update every frame.
 * Each subclass counts its own timers down by Time.deltaTime and calls End when its work is done,
 * and the base Update also ends the effect once the player or its model container is gone.
 * Subclasses read grid positions through SceneInterface and scan PlayerMgr, BombMgr and NpcMgr for
 * targets and obstacles. Most subclasses fire SkillCDReset as soon as they start. Jump and
 * ThrowBall fire it only after their placement checks pass; otherwise they call End and make Begin
 * return false.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// IsRunning gates Update, so an effect does nothing per frame before Begin or after End.
/// Subclasses override the On* hooks rather than the public methods.
/// </summary>
public class Effect
{
    protected EffectConfig cfg;
    /// <summary>
    /// The effect's owner. Update sets it to null once its model container is gone.
    /// </summary>
    protected Player player;
    public Effect(EffectConfig cfg, Player player)
    {
        this.cfg = cfg;
        this.player = player;
    }
    public bool IsRunning { get; set; }
    /// <summary>
    /// IsRunning is set before OnBegin runs, so a subclass that calls End inside OnBegin leaves the
    /// effect stopped. The result is OnBegin's own, where false means the skill did not start.
    /// </summary>
    public bool Begin()
    {
        IsRunning = true;
        return OnBegin();
    }
    public virtual bool OnBegin() { return true; }
    public void Update()
    {
        if (IsRunning)
        {
            // The effect ends without calling OnUpdate when the player or its model container is
            // gone. For a destroyed Unity Transform the == null check is also true, so OnUpdate
            // overrides only run while the model still exists.
            if (player == null || player.modelContainerTF == null)
            {
                if (player != null)
                    player = null;
                End();
                return;
            }
            OnUpdate();
        }
    }
    public virtual void OnUpdate() { }
    /// <summary>
    /// End does not check IsRunning, so each call runs OnEnd again. This is why code that can reach
    /// End twice in one frame guards it with IsRunning.
    /// </summary>
    public void End()
    {
        IsRunning = false;
        OnEnd();
    }
    public virtual void OnEnd() { }
}

/// <summary>
/// Area effect: plays the skill action, then after a short wind-up applies a buff once to each
/// other player within 2 world units and ends.
/// </summary>
public class ApplyBuff : Effect
{
    /// <summary>
    /// Wind-up in seconds. At 60 frames per second the hit lands on about the 26th update.
    /// </summary>
    private float hitTime = 0.43f;
    public ApplyBuff(EffectConfig cfg, Player player) : base(cfg, player) { }
    public override bool OnBegin()
    {
        base.OnBegin();
        Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);
        player.PlayAction("skill");
        return true;
    }
    public override void OnUpdate()
    {
        hitTime -= Time.deltaTime;
        if (hitTime <= 0)
        {
            for(int i = 0; i < PlayerMgr.Instance.OtherPlayers.Count; ++i)
            {
                // The caster is skipped by reference, so it never buffs itself even if it appears
                // in OtherPlayers.
                if(player != PlayerMgr.Instance.OtherPlayers[i])
                {
                    float dist = Vector3.Distance(player.position, PlayerMgr.Instance.OtherPlayers[i].position);
                    if(dist <= 2)
                    {
                        // The buff value is 1 minus the target's current Speed. For example, a
                        // Speed of 0.6 passes 0.4.
                        BuffMgr.Instance.AddBuff(PlayerMgr.Instance.OtherPlayers[i].ID, 2012, 0, 0, 1 - PlayerMgr.Instance.OtherPlayers[i].DataModel.Speed);
                    }
                }
            }
            // The effect, shake and sound play once at the hit even when no player was in range,
            // and End keeps the hit from repeating.
            FxManager.Instance.Add(player.position, "fx_zhendiban", FxType.HL_Skill);
            CameraMgr.Instance.OnHeroCameraShake();
			SoundManager.instance.PlayEffectSound(SoundType.Shake);
			End();
        }
    }
}

/// <summary>
/// Sets the caster's IsBallStealth flag for 5 seconds, then clears it and ends.
/// </summary>
public class ApplySelfBuff : Effect
{
    private float leftTime = 5f;
    public ApplySelfBuff(EffectConfig cfg, Player player) : base(cfg, player) { }
    public override bool OnBegin()
    {
        base.OnBegin();
        Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);
        player.DataModel.IsBallStealth = true;
        FxManager.Instance.Add(player.position, "fx_chuanyuepaopao", FxType.HL_Skill);
		SoundManager.instance.PlayEffectSound(SoundType.StealthBall);
		return true;
    }
    public override void OnUpdate()
    {
        leftTime -= Time.deltaTime;
        // The flag is cleared only in this branch. If the base Update ends the effect because the
        // player or model is gone, this branch is never reached.
        if (leftTime <= 0)
        {
            player.DataModel.IsBallStealth = false;
            End();
        }
    }
}

/// <summary>
/// Launches a pooled projectile along the caster's snapped facing and tracks it cell by cell. It
/// stops in the first bomb cell or blocking fixed-NPC cell it enters, or when its flight time runs
/// out.
/// </summary>
public class FireBullet : Effect
{
    /// <summary>
    /// Serves as both the tween duration passed in OnBegin and the remaining flight time. OnBegin
    /// therefore reads the full 2 seconds before OnUpdate starts decrementing it.
    /// </summary>
    private float leftTime = 2f;
    /// <summary>
    /// The cell the shot started from. A bomb within two cells of it on both axes is never struck.
    /// </summary>
    private int startCellX;
    private int startCellZ;
    private Transform bulletTF;
    private Vector3 dir;
    private Vector3 targetPos;
    private int curCellX;
    private int curCellZ;

    public FireBullet(EffectConfig cfg, Player player) : base(cfg, player) { }
    public override bool OnBegin()
    {
        base.OnBegin();
        Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);
        player.PlayAction("skill");
        startCellX = player.DataModel.CellX;
        startCellZ = player.DataModel.CellZ;
        Vector3 stratPos = Singleton<SceneInterface>.Instance.CellPosToVector3(startCellX, startCellZ);
        bulletTF = Singleton<GameResPool>.Instance.GetNPCUnitRes("fx_feibiao").transform;
        // The bullet starts 0.5 units above the centre of the caster's cell, not at the model's
        // position.
        bulletTF.transform.position = stratPos + new Vector3(0, 0.5f, 0);
        dir = MathUtil.CheckSkillDir(player.modelContainerTF.forward);
        // The target is 9 world units along the snapped direction. With cells one unit apart that
        // is nine cells, covered by the tween in the 2-second lifetime.
        targetPos = stratPos + dir * 9f;
        TweenPosition.Begin(bulletTF.gameObject, leftTime, targetPos, true);
		SoundManager.instance.PlayEffectSound(SoundType.FeiBiao);
		return true;
    }
    public override void OnUpdate()
    {
        leftTime -= Time.deltaTime;
        if (leftTime > 0)
        {
            int tempX = 0;
            int tempZ = 0;
            // The bullet's world position is mapped back to a cell every frame, so the hit tests
            // below compare cells, not distances.
            Singleton<SceneInterface>.Instance.GetCell(bulletTF.position, ref tempX, ref tempZ);
            curCellX = tempX;
            curCellZ = tempZ;
            for (int i = 0; i < BombMgr.Instance.Bombs.Count; i++)
            {
                // Example: from start cell (5,5), a bomb at (7,6) is skipped because both offsets
                // are under 3, while a bomb at (8,5) can be struck.
                if (Mathf.Abs(BombMgr.Instance.Bombs[i].DataModel.CellX - startCellX) >= 3 || Mathf.Abs(BombMgr.Instance.Bombs[i].DataModel.CellZ - startCellZ) >= 3)
                {
                    if (curCellX == BombMgr.Instance.Bombs[i].DataModel.CellX && curCellZ == BombMgr.Instance.Bombs[i].DataModel.CellZ)
                    {
                        // Zeroing LeftTime makes the hit bomb go off. End runs only once in a frame
                        // here, so OnEnd returns the bullet a single time.
                        BombMgr.Instance.Bombs[i].DataModel.LeftTime = 0;
                        if (IsRunning) End();
                    }
                }
            }
            for (int i = 0; i < Singleton<NpcMgr>.Instance.FixedNpcs.Count; i++)
            {
                if (Singleton<NpcMgr>.Instance.FixedNpcs[i].m_blIsAlive)
                {
                    if (curCellX == Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.CellX && curCellZ == Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.CellZ)
                    {
                        // Only live fixed NPCs whose cell type is not Grass stop the bullet, so it
                        // passes through grass cells.
                        if (Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.m_CellType != MapCellData.MapCellType.Grass)
                        {
                            if (IsRunning) End();
                        }
                    }
                }
            }
        }
		else
		{
			// The flight time is over without a hit. End still runs OnEnd, which returns the
			// bullet to the pool.
			End();
		}
    }
    public override void OnEnd()
    {
        base.OnEnd();
        // Returns the bullet under the same key it was taken with. This runs on every End path,
        // and OnBegin always creates bulletTF before any of them.
        Singleton<GameResPool>.Instance.ReturnUnitRes("fx_feibiao", bulletTF.gameObject);
    }
}

/// <summary>
/// Leaps the caster two cells forward, or one cell if the far cell is off the map or occupied. It
/// fails without starting when neither cell is free.
/// </summary>
public class Jump : Effect
{
    private Vector3 dir;
    private Vector3 targetPos;
    private bool isTakeOff;
    private bool isLand;
    private bool isBeginFly;
    /// <summary>
    /// Three timers run from the same start. At 0.1 s take-off starts the movement tween, at 0.5 s
    /// the landing effect spawns, and at 0.6 s the effect ends.
    /// </summary>
    private float leftTime = 0.6f;
    private float takeOffTime = 0.1f;
    private float landTime = 0.5f;
    public Jump(EffectConfig cfg, Player player) : base(cfg, player) { }
    public override bool OnBegin()
    {
        base.OnBegin();
        dir = MathUtil.CheckSkillDir(player.modelContainerTF.forward);
        // isSuccess encodes the outcome: 2 means a two-cell jump, 1 a one-cell jump and 0 no jump.
        int isSuccess = 2;
        var tempPos = Singleton<SceneInterface>.Instance.CellPosToVector3(player.DataModel.CellX, player.DataModel.CellZ);
        int cellX = 0;
        int cellZ = 0;
        Singleton<SceneInterface>.Instance.GetCell(tempPos + dir * 2f, ref cellX, ref cellZ);
        // The far point is 2 units ahead of the caster's cell centre and must fall inside the
        // half-cell margin that CheckPosInMap allows.
        isSuccess = Singleton<SceneInterface>.Instance.CheckPosInMap(tempPos + dir * 2f) ? 2 : 1;
        // A live fixed NPC that is not Grass, or a live bomb, on the far cell drops the result to
        // the one-cell attempt.
        if (isSuccess == 2)
        {
            for (int i = 0; i < Singleton<NpcMgr>.Instance.FixedNpcs.Count; i++)
            {
                if (Singleton<NpcMgr>.Instance.FixedNpcs[i].m_blIsAlive)
                {
                    if (Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.CellX == cellX && Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.CellZ == cellZ)
                    {
                        if (Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.m_CellType != MapCellData.MapCellType.Grass)
                        {
                            isSuccess = 1;
                            break;
                        }
                    }
                }
            }
        }
        if (isSuccess == 2)
        {
            for (int i = 0; i < Singleton<BombMgr>.Instance.Bombs.Count; i++)
            {
                if (Singleton<BombMgr>.Instance.Bombs[i].m_blIsAlive)
                {
                    if (Singleton<BombMgr>.Instance.Bombs[i].DataModel.CellX == cellX && Singleton<BombMgr>.Instance.Bombs[i].DataModel.CellZ == cellZ)
                    {
                        isSuccess = 1;
                        break;
                    }
                }
            }
        }
        int tempX = 0;
        int tempZ = 0;
        if (isSuccess == 1)
        {
            // Fallback: the point 1 unit ahead goes through the same map, NPC and bomb tests, and
            // any failure there gives 0.
            var tempPos2 = Singleton<SceneInterface>.Instance.CellPosToVector3(player.DataModel.CellX, player.DataModel.CellZ);
            Singleton<SceneInterface>.Instance.GetCell(tempPos2 + dir * 1f, ref tempX, ref tempZ);
            isSuccess = Singleton<SceneInterface>.Instance.CheckPosInMap(tempPos2 + dir * 1f) ? 1 : 0;
            for (int i = 0; i < Singleton<NpcMgr>.Instance.FixedNpcs.Count; i++)
            {
                if (Singleton<NpcMgr>.Instance.FixedNpcs[i].m_blIsAlive)
                {
                    if (Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.CellX == tempX && Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.CellZ == tempZ)
                    {
                        if (Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.m_CellType != MapCellData.MapCellType.Grass)
                        {
                            isSuccess = 0;
                            break;
                        }
                    }
                }
            }
            for (int i = 0; i < Singleton<BombMgr>.Instance.Bombs.Count; i++)
            {
                if (Singleton<BombMgr>.Instance.Bombs[i].m_blIsAlive)
                {
                    if (Singleton<BombMgr>.Instance.Bombs[i].DataModel.CellX == tempX && Singleton<BombMgr>.Instance.Bombs[i].DataModel.CellZ == tempZ)
                    {
                        isSuccess = 0;
                        break;
                    }
                }
            }
        }
        if (isSuccess > 0)
        {
            Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);
            if (isSuccess == 2)
            {
                // The target is the centre of the chosen cell, recomputed from its cell indices.
                targetPos = Singleton<SceneInterface>.Instance.CellPosToVector3(cellX, cellZ);
            }
            else if (isSuccess == 1)
            {
                targetPos = Singleton<SceneInterface>.Instance.CellPosToVector3(tempX, tempZ);
            }
            player.PlayAction("skill");
            // IsFlying and the Water layer stay set for the whole jump and are restored only when
            // leftTime runs out in OnUpdate.
            player.DataModel.IsFlying = true;
            FxManager.Instance.Add(player.modelContainerTF, "fx_tiaoyue02", FxType.HL_Skill, 1.5f);
            player.modelContainerTF.gameObject.layer = LayerMask.NameToLayer("Water");
			SoundManager.instance.PlayEffectSound(SoundType.Jump);
			return true;
        }
        else
        {
            // Ending here leaves IsRunning false and makes Begin return false. No cooldown event
            // has fired on this path.
            End();
            return false;
        }
    }

    public override void OnUpdate()
    {
        takeOffTime -= Time.deltaTime;
        if (!isTakeOff && takeOffTime <= 0)
        {
            isTakeOff = true;
        }
        landTime -= Time.deltaTime;
        if (!isLand && landTime <= 0)
        {
            isLand = true;
            FxManager.Instance.Add(player.position, "fx_tiaoyue01", FxType.HL_Skill);
        }
        leftTime -= Time.deltaTime;
        if (leftTime > 0)
        {
            // isBeginFly starts the tween exactly once, on the first update after take-off. It
            // turns the model along dir and moves it to targetPos over 0.5 s, finishing about when
            // leftTime runs out.
            if (isTakeOff && !isBeginFly)
            {
                isBeginFly = true;
                player.modelContainerTF.rotation = Quaternion.LookRotation(dir, Vector3.up);
                TweenPosition.Begin(player.modelContainerTF.gameObject, 0.5f, targetPos, true);
            }
        }
        else
        {
            // Landing: the flag and layer set in OnBegin are undone before End.
            player.DataModel.IsFlying = false;
            player.modelContainerTF.gameObject.layer = LayerMask.NameToLayer("Char");
            End();
        }
    }
}

/// <summary>
/// Makes the caster stealthy for 5 seconds through SetStealth and the Stealth layer. It then calls
/// SetStealth(false, true) and moves the model back to the Char layer.
/// </summary>
public class Stealth : Effect
{
    private float leftTime = 5f;
    public Stealth(EffectConfig cfg, Player player) : base(cfg, player) { }
    public override bool OnBegin()
    {
        base.OnBegin();
        Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);
        player.SetStealth(true, true);
        player.modelContainerTF.gameObject.layer = LayerMask.NameToLayer("Stealth");
        FxManager.Instance.Add(player.position, "fx_chuanyuepaopao", FxType.HL_Skill);
		SoundManager.instance.PlayEffectSound(SoundType.Stealth);
		return true;
    }
    public override void OnUpdate()
    {
        leftTime -= Time.deltaTime;
        if (leftTime <= 0)
        {
            // As in ApplySelfBuff, this undo runs only when the timer expires, not when the base
            // Update ends the effect.
            player.SetStealth(false, true);
            player.modelContainerTF.gameObject.layer = LayerMask.NameToLayer("Char");
            End();
        }
    }
}

/// <summary>
/// Throws the bomb in the caster's cell up to 4 cells forward along a curved path, updating the
/// bomb's cell while it flies.
/// </summary>
public class ThrowBall : Effect
{
    private Bomb bomb;
    private Vector3 dir;
    private Vector3 targetPos;
    private float leftTime = 0.75f;
    public ThrowBall(EffectConfig cfg, Player player) : base(cfg, player) { }
    public override bool OnBegin()
    {
        base.OnBegin();
        // Picks the first bomb in the list whose cell equals the caster's. With none, the effect
        // ends and Begin returns false.
        for (int i = 0; i < BombMgr.Instance.Bombs.Count; i++)
        {
            if (BombMgr.Instance.Bombs[i].DataModel.CellX == player.DataModel.CellX && BombMgr.Instance.Bombs[i].DataModel.CellZ == player.DataModel.CellZ)
            {
                bomb = BombMgr.Instance.Bombs[i];
                break;
            }
        }
        if (bomb != null)
        {
            dir = MathUtil.CheckSkillDir(player.modelContainerTF.forward);
            player.modelContainerTF.rotation = Quaternion.LookRotation(dir, Vector3.up);
            var tempPos = Singleton<SceneInterface>.Instance.CellPosToVector3(player.DataModel.CellX, player.DataModel.CellZ);
            // Tries 4, 3, 2 and then 1 unit ahead and keeps the farthest point inside the map. For
            // example, when the map edge is two cells ahead, 4 and 3 fail and the bomb lands 2
            // cells away.
            int i = 4;
            for (; i > 0; i--)
            {
                if (Singleton<SceneInterface>.Instance.CheckPosInMap(tempPos + dir * i))
                {
                    targetPos = tempPos + dir * i;
                    SetBallPath();
                    Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);
                    player.PlayAction("skill");
                    bomb.DataModel.IsFlying = true;
                    break;
                }
            }
			// i reaches 0 only when every distance failed. In that case no cooldown event fired
			// and the bomb was not marked as flying.
			if (i == 0)
			{
				End();
				return false;
			}
			SoundManager.instance.PlayEffectSound(SoundType.ThrowBall);
			return true;
        }
        else
        {
            End();
            return false;
        }
    }
    /// <summary>
    /// Builds a four-point path from the bomb's position to targetPos. path[1] adds 34% of the
    /// start-to-target offset after a rotation, and path[2] adds half of the remaining offset after
    /// another rotation.
    /// </summary>
    void SetBallPath()
    {
        Vector3[] path = new Vector3[4];
        path[0] = bomb.position;
        Vector3 offsetPos1 = targetPos - path[0];
        // The rotation takes (-75, 0, 0), converts it from model space to world space through the
        // model transform, uses the result as Euler angles, and applies it to the offset.
        Vector3 offsetPos1_1 = Quaternion.Euler(player.modelContainerTF.TransformDirection(new Vector3(-75, 0, 0))) * offsetPos1;
        Vector3 offsetPos1_2 = offsetPos1_1 * 0.34f;
        path[1] = bomb.position + offsetPos1_2;
        Vector3 offsetPos2 = targetPos - path[1];
        Vector3 offsetPos2_1 = Quaternion.Euler(player.modelContainerTF.TransformDirection(new Vector3(-30, 0, 0))) * offsetPos2;
        Vector3 offsetPos2_2 = offsetPos2_1 * 0.5f;
        path[2] = path[1] + offsetPos2_2;
        path[3] = targetPos;
        // Catmull-Rom in full 3D with resolution 5 and InOutSine easing, lasting leftTime, which
        // is 0.75 s at this point.
        var tweener = bomb.modelContainerTF.DOPath(path, leftTime, DG.Tweening.PathType.CatmullRom, DG.Tweening.PathMode.Full3D, 5).SetEase(DG.Tweening.Ease.InOutSine);
    }
    public override void OnUpdate()
    {
        leftTime -= Time.deltaTime;
        if (leftTime > 0)
        {
            if (bomb != null)
            {
                int tempX = 0;
                int tempZ = 0;
                // Writing the bomb's cell every frame lets grid checks elsewhere, such as
                // FireBullet and Jump, find the bomb where it currently is.
                Singleton<SceneInterface>.Instance.GetCell(bomb.position, ref tempX, ref tempZ);
                bomb.DataModel.CellX = tempX;
                bomb.DataModel.CellZ = tempZ;
            }
        }
        else
        {
            if (bomb != null)
                bomb.DataModel.IsFlying = false;
            End();
        }
    }
}
