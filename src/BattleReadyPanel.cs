/*
 * A role-selection panel that appears either before entering battle or when the hero has died.
 * Init finds the six role toggles and the display widgets, points the 3D preview at CharShow's
 * render texture, makes sure SkillShow is attached, pre-checks the toggle for the stored role and
 * draws its role and skill info. ShowUI records the open type and labels the start button, and
 * click handlers are registered only while the panel is shown. Every toggle click writes a fixed
 * role id into LocalDataMgr and redraws. Start either sends a revive request or moves to the
 * loading screen and, through a timer, to the Battle stage.
 */
using UnityEngine;

public class BattleReadyPanel : UIBase
{
    //角色选择1
    private UIToggle Item1;
    //角色选择2
    private UIToggle Item2;
    //角色选择3
    private UIToggle Item3;
    //角色选择4
    private UIToggle Item4;
    //角色选择5
    private UIToggle Item5;
    //角色选择6
    private UIToggle Item6;
    private UIButton StartGame = null;
    private UILabel StartGameLbl = null;
    private UIButton BackBtn = null;
    //角色头像
    private UISprite RoleSp;
    //技能icon
    private UISprite SkillSp;
    //技能名
    private UILabel SkillName;
    //技能描述
    private UILabel SkillDes;
    /// <summary>
    /// Holds the id of the pending stage-change timer so ChangeStage can delete it; reset to 0 once
    /// the timer has fired.
    /// </summary>
    private uint delayTimeID;
    /// <summary>
    /// Set from the ShowUI argument and kept across later shows that pass no argument; the start
    /// and back buttons compare it with BattleReadyOpenType.HeroDead to choose between the revive
    /// flow and entering battle.
    /// </summary>
    private uint openType;
    private GameObject skillShowGO;
    private UITexture select3d;

    public override void Init()
    {
        base.Init();
        Item1 = _OPLogicBase.GetGameObject("item1").GetComponent<UIToggle>();
        Item2 = _OPLogicBase.GetGameObject("item2").GetComponent<UIToggle>();
        Item3 = _OPLogicBase.GetGameObject("item3").GetComponent<UIToggle>();
        Item4 = _OPLogicBase.GetGameObject("item4").GetComponent<UIToggle>();
        Item5 = _OPLogicBase.GetGameObject("item5").GetComponent<UIToggle>();
        Item6 = _OPLogicBase.GetGameObject("item6").GetComponent<UIToggle>();
        StartGame = _OPLogicBase.GetGameObject("StartGame").GetComponent<UIButton>();
        StartGameLbl = _OPLogicBase.GetGameObject("StartGameLbl").GetComponent<UILabel>();
        BackBtn = _OPLogicBase.GetGameObject("Back").GetComponent<UIButton>();
        RoleSp = _OPLogicBase.GetGameObject("Selected").GetComponent<UISprite>();
        SkillSp = _OPLogicBase.GetGameObject("Skill").GetComponent<UISprite>();
        SkillName = _OPLogicBase.GetGameObject("Name").GetComponent<UILabel>();
        SkillDes = _OPLogicBase.GetGameObject("Des").GetComponent<UILabel>();
        select3d = _OPLogicBase.GetGameObject("Selected3D").GetComponent<UITexture>();
        // The preview shows whatever CharShow renders into its shared render texture; this panel
        // only points the texture widget at it.
        select3d.mainTexture = CharShow.CameraTargetTexture;
        skillShowGO = _OPLogicBase.GetGameObject("SkillShow");
        // Adds SkillShow only when it is absent, so the object never carries two of them.
        if (skillShowGO.GetComponent<SkillShow>() == null)
        {
            skillShowGO.AddComponent<SkillShow>();
        }
        // Pre-checks the toggle whose role id matches the stored one, using the same item-to-id
        // mapping as the OnItemNClick handlers; an unmatched id checks no toggle, but RefreshIcon
        // below still runs with that id.
        switch (LocalDataMgr.RoleID)
        {
            case 301:
                Item1.value = true;
                break;
            case 501:
                Item2.value = true;
                break;
            case 601:
                Item3.value = true;
                break;
            case 101:
                Item4.value = true;
                break;
            case 201:
                Item5.value = true;
                break;
            case 401:
                Item6.value = true;
                break;
            default:
                break;
        }
        RefreshIcon();
    }

    void AddEvent()
    {
        UIEventListener.Get(Item1.gameObject).onClick = this.OnItem1Click;
        UIEventListener.Get(Item2.gameObject).onClick = this.OnItem2Click;
        UIEventListener.Get(Item3.gameObject).onClick = this.OnItem3Click;
        UIEventListener.Get(Item4.gameObject).onClick = this.OnItem4Click;
        UIEventListener.Get(Item5.gameObject).onClick = this.OnItem5Click;
        UIEventListener.Get(Item6.gameObject).onClick = this.OnItem6Click;
        UIEventListener.Get(StartGame.gameObject).onClick = this.OnStartGameClick;
        UIEventListener.Get(BackBtn.gameObject).onClick = OnBackBtnClick;
    }

    void RemoveEvent()
    {
        UIEventListener.Get(Item1.gameObject).onClick = null;
        UIEventListener.Get(Item2.gameObject).onClick = null;
        UIEventListener.Get(Item3.gameObject).onClick = null;
        UIEventListener.Get(Item4.gameObject).onClick = null;
        UIEventListener.Get(Item5.gameObject).onClick = null;
        UIEventListener.Get(Item6.gameObject).onClick = null;
        UIEventListener.Get(StartGame.gameObject).onClick = null;
        UIEventListener.Get(BackBtn.gameObject).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        // With no argument the previous openType stays in effect; a non-null argument must be text
        // that uint.Parse accepts, or this throws before the panel is shown.
        if (arg != null)
        {
            this.openType = uint.Parse(arg.ToString());
        }
        base.ShowUI(uiName);
        // The start button also serves as the confirm button of the revive flow, so its label
        // follows the open type.
        if (this.openType == BattleReadyOpenType.HeroDead)
        {
            StartGameLbl.text = "确定";
        }
        else
        {
            StartGameLbl.text = "进入游戏";
        }

        this.AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        this.RemoveEvent();
    }

    /// <summary>
    /// Each item handler writes its fixed role id into LocalDataMgr, the single store of the choice
    /// that RefreshIcon, the start button and Init all read.
    /// </summary>
    void OnItem1Click(GameObject go)
    {
        LocalDataMgr.RoleID = 301;
        RefreshIcon();
    }
    void OnItem2Click(GameObject go)
    {
        LocalDataMgr.RoleID = 501;
        RefreshIcon();
    }
    void OnItem3Click(GameObject go)
    {
        LocalDataMgr.RoleID = 601;
        RefreshIcon();
    }
    void OnItem4Click(GameObject go)
    {
        LocalDataMgr.RoleID = 101;
        RefreshIcon();
    }
    void OnItem5Click(GameObject go)
    {
        LocalDataMgr.RoleID = 201;
        RefreshIcon();
    }
    void OnItem6Click(GameObject go)
    {
        LocalDataMgr.RoleID = 401;
        RefreshIcon();
    }

    private void RefreshIcon()
    {
        // Looks up the role by the stored id, then the skill by the role's Skill field, and copies
        // the role icon, skill icon, skill name and description into the widgets.
        RoleConfig rc = RoleConfig.Get(LocalDataMgr.RoleID);
        SkillConfig sc = SkillConfig.Get(rc.Skill);
        RoleSp.spriteName = rc.Icon;
        SkillSp.spriteName = sc.SkillIcon;
        SkillName.text = sc.SkillName;
        SkillDes.text = sc.Descrption;
        // Fired after every refresh, including the one in Init, with no event arguments; the new
        // id is not passed here, only stored in LocalDataMgr.
        Singleton<EventManager>.Instance.FireEvent("ChooseRoleIDChange", this, null);
    }

    void OnStartGameClick(GameObject go)
    {
        // The panel closes itself before either branch runs.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.BattleReadyPanel);
        if (this.openType == BattleReadyOpenType.HeroDead)
        {
            //复活请求
            Singleton<PlayerMgr>.Instance.CurHero.OnRelife(LocalDataMgr.RoleID);
        }
        else
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoginPanel);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoadingPanel);
            // The Battle stage change is deferred through TimerHeap rather than made in this click
            // handler; the returned id is kept so ChangeStage can remove the timer.
            this.delayTimeID = TimerHeap.AddTimer(100, 0, this.ChangeStage);
        }
    }
    void OnBackBtnClick(GameObject go)
    {
        // In revive mode, backing out returns to the Login stage; otherwise back only closes this
        // panel.
        if (this.openType == BattleReadyOpenType.HeroDead)
        {
            Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
        }
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.BattleReadyPanel);
    }

    private void ChangeStage()
    {
        // Deletes the timer first so it does not fire again, clears the id, then switches to the
        // Battle stage.
        TimerHeap.DelTimer(this.delayTimeID);
        this.delayTimeID = 0;
        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Battle);
    }
}
