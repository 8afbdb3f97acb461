/// <summary>
/// Holds one timed effect on one fighter. The constructor turns the configured BuffTime from
/// milliseconds into seconds of LeftTime. OnBegin applies the configured control action, a bound
/// visual effect and a client status, and OnEnd undoes the action and status and then disposes.
/// Update only counts LeftTime down, so the owner decides when the buff has run out and calls
/// OnEnd. The fighter property must be assigned before OnBegin, Reset or OnEnd, since all three
/// read it, and Dispose nulls fighter and Cfg. ClientStatus values 1 to 5 select matching add and
/// remove hooks, and any other value applies no status.
/// </summary>
public class Buff : System.IDisposable
{
    /// <summary>
    /// Effect node created from Cfg.BuffEffect; it is kept so that Reset and Dispose can mark it
    /// dead before replacing or dropping it.
    /// </summary>
    protected FxNode _BuffEffectNode;

    /// <summary>
    /// These three values are stored for subclasses only; nothing in this class reads them, and
    /// BuffPropertyChange passes them on to a Player.
    /// </summary>
    protected int buffBallNum;
    protected int buffBallPower;
    protected float buffSpeed;

    public BuffConfig Cfg { get; protected set; }
	public int PlayerID{ get; protected set; }
	/// <summary>
	/// Seconds remaining. It starts at BuffTime / 1000, so BuffTime 3000 gives 3.0, and the last
	/// Update can leave it below zero.
	/// </summary>
	public float LeftTime{ get; set;}

    public Fighter fighter { get; set;}

    public Buff(int playerID, int buffBallNum, int buffBallPower, float buffSpeed, BuffConfig cfg)
    {
        Cfg = cfg;
        PlayerID = playerID;
        this.buffBallNum = buffBallNum;
        this.buffBallPower = buffBallPower;
        this.buffSpeed = buffSpeed;

        LeftTime = cfg.BuffTime / 1000f;
    }

    public virtual void OnBegin()
    {
        // A BuffAction of zero or below means no control action; a positive id is passed as its
        // decimal string, so 12 becomes "12".
        if(Cfg.BuffAction > 0)
        {
            fighter.BHTreeData.SetCtrlStatus(new FighterCtrlDataModel() { m_ctrlAction = Cfg.BuffAction.ToString() });
        }
        if(!StrUtil.IsInvalideString(Cfg.BuffEffect))
        {
            // The effect lifetime uses the same seconds value as LeftTime, so the visual and the
            // timer start out equal.
            _BuffEffectNode = FxManager.Instance.Add(fighter.modelContainerTF, Cfg.BuffEffect, FxType.BindingModel, Cfg.BuffTime / 1000f);
        }

        AddBuffClientStatus();
    }

    protected virtual void AddBuffClientStatus()
    {
        switch (Cfg.ClientStatus)
        {
            case 1://隐形
                DoAddStealth();
                break;
            case 2://无法操控
                DoAddOutOfControl();
                break;
            case 3://禁锢
                DoAddDetention();
                break;
            case 4://反向传送
                DoReverseMove();
                break;
            case 5://防护
                DoDefensive();
                break;
        }
    }

    protected virtual void DoReverseMove()
    {
        // Only a Hero flips the joystick, and the flag lives on the JoyStickMgr instance, so it is
        // shared rather than held per buff.
        if(fighter is Hero)
        {
            JoyStickMgr.Instance.OppositeJoyStick = true;
        }
    }

    protected virtual void DoDefensive()
    {
        // Fighters that are not a Player are left unchanged.
        if(fighter is Player)
        {
            (fighter as Player).DataModel.IsInvincible = true;
        }
    }

    protected virtual void DoAddStealth()
    {

    }

    protected virtual void DoAddOutOfControl()
    {

    }

    protected virtual void DoAddDetention()
    {

    }

    public virtual void OnEnd()
    {
        // Mirrors OnBegin by clearing the control status only when one was set. Dispose must come
        // last because it nulls fighter and Cfg, which the earlier steps read.
        if (Cfg.BuffAction > 0)
        {
            fighter.BHTreeData.ClearCtrlStatus();
        }

        RemoveBuffClientStatu();

        Dispose();
    }

    protected virtual void RemoveBuffClientStatu()
    {
        switch (Cfg.ClientStatus)
        {
            case 1://隐形
                RemoveStealthStatu();
                break;
            case 2://无法操控
                RemoveOutOfCtlStatu();
                break;
            case 3://禁锢
                RemoveDetention();
                break;
            case 4://反向传送
                RemoveReverseMove();
                break;
            case 5://防护
                RemoveDefensive();
                break;
        }
    }

    protected virtual void RemoveReverseMove()
    {
        if (fighter is Hero)
        {
            JoyStickMgr.Instance.OppositeJoyStick = false;
        }
    }

    protected virtual void RemoveDefensive()
    {
        if (fighter is Player)
        {
            (fighter as Player).DataModel.IsInvincible = false;
        }
    }

    protected virtual void RemoveStealthStatu()
    {

    }

    protected virtual void RemoveOutOfCtlStatu()
    {

    }

    protected virtual void RemoveDetention()
    {

    }

	public virtual void Update ()
	{
        LeftTime -= UnityEngine.Time.deltaTime;
	}

    /// <summary>
    /// Refreshes a buff that was applied again. The timer restarts at the full duration, and the
    /// old effect node is marked dead before a new one is bound, so only the newest node stays
    /// live. The control action and client status are not applied a second time.
    /// </summary>
    public virtual void Reset()
    {
        LeftTime = Cfg.BuffTime / 1000f;

        if(_BuffEffectNode != null)
            _BuffEffectNode.IsDead = true;

        if (!StrUtil.IsInvalideString(Cfg.BuffEffect))
        {
            _BuffEffectNode = FxManager.Instance.Add(fighter.modelContainerTF, Cfg.BuffEffect, FxType.BindingModel, Cfg.BuffTime / 1000f);
        }
    }

    /// <summary>
    /// A second call finds the node already null and only nulls the references again.
    /// </summary>
    public virtual void Dispose()
    {
        if(_BuffEffectNode != null)
        {
            _BuffEffectNode.IsDead = true;
            _BuffEffectNode = null;
        }
        fighter = null;
        Cfg = null;
    }
}
