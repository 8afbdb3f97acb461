/*
 * Holds the login and battle stages and routes per-frame calls to whichever one is current.
 * ChangeStage ends the current stage before beginning the next. Init must run first so that the
 * stage objects exist.
 */
using UnityEngine;

public class GameStageMachine : Singleton<GameStageMachine>
{
    public StageType m_curStageType;

    public LoginStage m_loginStage;

    public BattleStage m_battleStage;

    public GameStage m_curStage;

    public GameStageMachine() { }

    public void Init()
    {
        m_loginStage = new LoginStage();
        m_battleStage = new BattleStage();
        m_curStageType = StageType.Login;
        m_curStage = m_loginStage;
    }

    public bool CheckStage(StageType type)
    {
        // Returns false during a switch, because the type is set to None before End and only set
        // to the new type after Begin.
        return m_curStage != null && m_curStageType == type;
    }

    public void Update()
    {
        if(m_curStage != null){
            m_curStage.Update();
        }
    }

    public void LateUpdate(){
        if(m_curStage != null){
            m_curStage.LateUpdate();
        }
    }
    
    public void ChangeStage(StageType type)
    {
        // Switching to the current stage type still runs End and then Begin on the same object.
        if (m_curStage != null)
        {
            m_curStageType = StageType.None;
            m_curStage.End();
            m_curStage = null;
        }

        switch (type)
        {
            case StageType.Login:
                m_curStage = m_loginStage;
                break;
            case StageType.Battle:
                m_curStage = m_battleStage;
                break;
        }

        // A type without a case, such as None, leaves no current stage, so Update and LateUpdate
        // do nothing until another switch.
        if (m_curStage == null)
        {
            Debug.LogWarning("[GameStageMachine.Change() => can't find type " + type + " stage!!!!]");
            return;
        }

        if (m_curStage != null)
        {
            m_curStage.Begin();
            m_curStageType = type;
        }
    }

    public enum StageType
    {
        None = 0,
        Login,
        Battle,
    }
}

public class GameStage
{
    protected GameStageMachine.StageType _stageType;

    public GameStage(){
        _stageType = GameStageMachine.StageType.None;
    }

    public virtual void Begin(){
        
    }

    public virtual void Update(){

    }

    public virtual void LateUpdate(){
        
    }

    public virtual void End()
    {
        // Frees assets that are no longer referenced; the subclasses call this before their own
        // cleanup.
        Resources.UnloadUnusedAssets();
    }
}
