/*
 * Drives the user settings panel. Init finds the widgets and wraps three child objects in user,
 * game and operation setting views, which the tab toggles switch between. ShowUI picks the
 * registered or unregistered layout from its argument, fills the fields from LocalDataMgr and
 * selects the first tab, and only then attaches handlers; CloseUI detaches them. Age and sex edits
 * go to LocalDataMgr first and are then sent through NetworkUpdater. EventManager events refresh
 * the name, icon, age, sex and register state. Logging out runs through a confirm dialog, a guest
 * login request and LoginAsGuest, which stores the returned profile.
 */
using System;
using UnityEngine;
using Umeng;
using Debug = UnityEngine.Debug;
/// <summary>
/// 用户设置界面
/// </summary>
public class UserPanel : UIBase
{
    private GameObject closeBtn;
    private UIButton registerBtn;
    private GameObject unregisterBtn;
    private GameObject securityBtn;
    private GameObject registerPanel;
    private GameObject unregisterPanel;
    private GameObject changeNameBtn;
    private GameObject changePasswordBtn;

    /// <summary>
    /// Chooses which of registerPanel and unregisterPanel is visible; it is set by ShowUI and by
    /// the "RegisterChange" event.
    /// </summary>
    private bool isRegistered = false;

    private UILabel userNamelbl;
    //已注册
    private UILabel passwordlbl;
    //年龄
    private UIInput ageIpt;
    //性别选择
    private UIToggle maleTG;
    private UIToggle femaleTG;
    //用户名选择
    private UIPopupList UserNamePopup;
    private UILabel ChooseUserName;

    //头像
    private UIButton IconBtn;

	//界面
    private UserSettingView userSettingView;
    private GameSettingView gameSettingView;
    private OperationSettingView operationSettingView;

    private UIToggle TabTg1;
    private UIToggle TabTg2;
    private UIToggle TabTg3;

    //声明最终用户协议
    private UIToggle agreementBtn;
    private GameObject policyLabel;
    /// <summary>
    /// Must run before ShowUI, which uses every field found here; each call creates fresh setting
    /// views.
    /// </summary>
    public override void Init()
    {
        base.Init();

       
        TabTg1 = _OPLogicBase.GetComponent<UIToggle>("Tab1");
		TabTg2 = _OPLogicBase.GetComponent<UIToggle>("Tab2");
		TabTg3 = _OPLogicBase.GetComponent<UIToggle>("Tab3");

        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        registerBtn = _OPLogicBase.GetGameObject("RegisterBtn").GetComponent<UIButton>();
        unregisterBtn = _OPLogicBase.GetGameObject("UnregisterBtn");
        securityBtn = _OPLogicBase.GetGameObject("SecurityBtn");

        registerPanel = _OPLogicBase.GetGameObject("Register");
        unregisterPanel = _OPLogicBase.GetGameObject("UnRegister");
        changeNameBtn = _OPLogicBase.GetGameObject("ChangeNameBtn");
        changePasswordBtn = _OPLogicBase.GetGameObject("ChangePasswordBtn");

        userNamelbl = _OPLogicBase.GetGameObject("userNamelbl").GetComponent<UILabel>();
        passwordlbl = _OPLogicBase.GetGameObject("passwordlbl").GetComponent<UILabel>();
        ageIpt = _OPLogicBase.GetGameObject("ageIpt").GetComponent<UIInput>();
        maleTG = _OPLogicBase.GetGameObject("maleTG").GetComponent<UIToggle>();
        femaleTG = _OPLogicBase.GetGameObject("femaleTG").GetComponent<UIToggle>();

        UserNamePopup = _OPLogicBase.GetGameObject("UserNamePopup").GetComponent<UIPopupList>();

        ChooseUserName = _OPLogicBase.GetGameObject("ChooseUserName").GetComponent<UILabel>();

        IconBtn = _OPLogicBase.GetGameObject("IconBtn").GetComponent<UIButton>();

        userSettingView = new UserSettingView();
        userSettingView.SetDisplayObject(_OPLogicBase.GetGameObject("UserSetting"));
        gameSettingView = new GameSettingView();
        gameSettingView.SetDisplayObject(_OPLogicBase.GetGameObject("GameSetting"));
        operationSettingView = new OperationSettingView();
        operationSettingView.SetDisplayObject(_OPLogicBase.GetGameObject("OperationSetting"));

        agreementBtn = _OPLogicBase.GetGameObject("agreementBtn").GetComponent<UIToggle>();
        policyLabel = _OPLogicBase.GetGameObject("policyLabel");
    }
    /// <summary>
    /// Called from ShowUI each time the panel opens. onClick and onChange are assigned rather than
    /// added to, so earlier handlers on these widgets are replaced, not stacked.
    /// </summary>
    private void AddEvent()
    {
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(registerBtn.gameObject).onClick = OnRegisterBtnClick;
        UIEventListener.Get(unregisterBtn).onClick = OnUnregisterBtnClick;
        UIEventListener.Get(securityBtn).onClick = OnSecurityBtnClick;
        UIEventListener.Get(changeNameBtn).onClick = OnChangeNameBtnClick;
        UIEventListener.Get(changePasswordBtn).onClick = OnChangePasswordBtnClick;
        UIEventListener.Get(maleTG.gameObject).onClick = OnMaleTGClick;
        UIEventListener.Get(femaleTG.gameObject).onClick = OnFemaleTGClick;
        UIEventListener.Get(IconBtn.gameObject).onClick = OnIconBtnClick;

        UIEventListener.Get(TabTg1.gameObject).onClick = OnTab1Click;
        UIEventListener.Get(TabTg2.gameObject).onClick = OnTab2Click;
        UIEventListener.Get(TabTg3.gameObject).onClick = OnTab3Click;

        Singleton<EventManager>.Instance.AddEventListener("RegisterChange", RegisterChangeEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("UserNameChange", UserNameChangeEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("TouXiangChange", TouXiangChangeEventHandler);

        Singleton<EventManager>.Instance.AddEventListener("AgeChange", AgeChangeEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("SexChange", SexChangeEventHandler);

        ageIpt.onChange = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(OnAgeChangeCallback) };

        UserNamePopup.onChange = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(OnAccountChangeCallback) };
        
        //协议
        UIEventListener.Get(agreementBtn.gameObject).onClick = OnAgreementBtnClick;
        UIEventListener.Get(policyLabel).onClick = OnPolicyLabelClick;
    }

    

    /// <summary>
    /// Mirrors AddEvent. Once it runs, EventManager events no longer update this panel, and age or
    /// account edits send nothing.
    /// </summary>
    private void RemoveEvent()
    {
        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(registerBtn.gameObject).onClick = null;
        UIEventListener.Get(unregisterBtn).onClick = null;
        UIEventListener.Get(securityBtn).onClick = null;
        UIEventListener.Get(changeNameBtn).onClick = null;
        UIEventListener.Get(changePasswordBtn).onClick = null;
        UIEventListener.Get(maleTG.gameObject).onClick = null;
        UIEventListener.Get(femaleTG.gameObject).onClick = null;
        UIEventListener.Get(IconBtn.gameObject).onClick = null;

        UIEventListener.Get(TabTg1.gameObject).onClick = null;
        UIEventListener.Get(TabTg2.gameObject).onClick = null;
        UIEventListener.Get(TabTg3.gameObject).onClick = null;

        Singleton<EventManager>.Instance.RemoveEventListener("RegisterChange", RegisterChangeEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("UserNameChange", UserNameChangeEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("TouXiangChange", TouXiangChangeEventHandler);

        Singleton<EventManager>.Instance.RemoveEventListener("AgeChange", AgeChangeEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("SexChange", SexChangeEventHandler);

        ageIpt.onChange = null;

        UserNamePopup.onChange = null;

        //协议
        UIEventListener.Get(policyLabel).onClick = null;
    }
    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);

        // Any argument whose string form is non-empty counts as registered. "reg" gives the
        // Register layout, while null or "" gives the UnRegister one.
        isRegistered = (arg != null && !string.IsNullOrEmpty(arg.ToString()));
        registerPanel.SetActive(isRegistered);
        unregisterPanel.SetActive(!isRegistered);

        RefreshUI();

        userNamelbl.text = LocalDataMgr.UserName;
        ageIpt.value = LocalDataMgr.Age.ToString();
        // If Sex is neither Male nor Female, both toggles start off.
        maleTG.value = LocalDataMgr.Sex == (int)RoleSex.Male;
        femaleTG.value = LocalDataMgr.Sex == (int)RoleSex.Female;

        // The list holds the current name plus a fixed second entry, which OnAccountChangeCallback
        // treats as a request to open the login panel.
        UserNamePopup.items = new System.Collections.Generic.List<string>() { LocalDataMgr.UserName, "切换用户" };
        ChooseUserName.text = LocalDataMgr.UserName;
        
        // Handlers are attached only at the end of ShowUI, so the first tab's view is shown by
        // calling OnTab1Click directly instead of through a click.
        TabTg1.Set(true);
		OnTab1Click(TabTg1.gameObject);

        // Attaching last keeps the field writes above from reaching OnAgeChangeCallback and
        // OnAccountChangeCallback.
        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        // Detaches the handlers after the base close, so global events stop reaching a closed
        // panel.
        RemoveEvent();
    }

    /// <summary>
    /// Runs on each age change with non-empty text: it stores the parsed number and sends the raw
    /// text to the server. Non-numeric text makes int.Parse throw before anything is stored or
    /// sent.
    /// </summary>
    public void OnAgeChangeCallback()
    {
        if (!string.IsNullOrEmpty(ageIpt.value))
        {
            LocalDataMgr.Age = int.Parse(ageIpt.value);
            NetworkUpdater.Instance.HttpReqChangeAge(HttpChangeAgeCallBack, LocalDataMgr.UID, ageIpt.value);
        }
    }

    /// <summary>
    /// The reply is not read, so the local age stays as set whatever the server answers.
    /// </summary>
    void HttpChangeAgeCallBack(LitJson.JsonData data)
    {

    }

    private void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.UserPanel);
    }

    /// <summary>
    /// Logs the Umeng event, then opens the register panel with "reg" as its argument.
    /// </summary>
    private void OnRegisterBtnClick(GameObject go)
    {
        //友盟计数化，已经注册的玩家设置界面用户信息(seting_01)
        Umeng.Analytics.Event("seting_01");
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RegisterPanel, "reg");
    }

    /// <summary>
    /// Logging out needs confirmation; the dialog reports the chosen button to onDialogClick.
    /// </summary>
    private void OnUnregisterBtnClick(GameObject go)
    {
        DialogViewData tipData = new DialogViewData();
        tipData.text = "你确定要退出当前帐号吗？";
        tipData.onDialogClick = onDialogClick;
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MiniDialogPopPanel, tipData);
    }

    private void onDialogClick(int flag)
    {
        // Only the YES button acts; any other flag leaves the account as it is.
        if(flag == DialogViewData.YES)
        {
        // Switches to the unregistered layout and clears the stored login and password. It then
        // asks for a new guest UID login, whose reply goes to LoginAsGuest.
        registerPanel.SetActive(false);
        unregisterPanel.SetActive(true);

        LocalDataMgr.UserLoginOut();
        LocalDataMgr.Password = string.Empty;

        //使用新账号进行登陆
        NetworkUpdater.Instance.HttpReqUIDLogin(LoginAsGuest,null,null);
    }
    }

    void LoginAsGuest(LitJson.JsonData data)
    {

        // Only result 1 counts as success; anything else leaves the stored profile unchanged.
        int result = int.Parse(data["result"].ToString());
        if (result == 1)
        {
            // Fields are stored in order, so a non-numeric value makes int.Parse throw partway and
            // leaves the earlier fields already replaced.
            LocalDataMgr.UID = data["uid"].ToString();
            LocalDataMgr.UserName = data["username"].ToString();
            LocalDataMgr.Sex = int.Parse(data["sex"].ToString());
            LocalDataMgr.Age = int.Parse(data["age"].ToString());
            LocalDataMgr.Star = int.Parse(data["star"].ToString());
            LocalDataMgr.PPID = int.Parse(data["ppid"].ToString());

            LocalDataMgr.Touxiang = int.Parse(data["head"].ToString());
            LocalDataMgr.HeadImage = int.Parse(data["head_image"].ToString());

            LocalDataMgr.MyURL = data["myurl"].ToString();
            LocalDataMgr.userVer = int.Parse(data["is_old_user"].ToString());
            // Besides the profile, the NetworkUpdater session and the analytics sign-in are
            // switched to the new UID.
            NetworkUpdater.Instance.Session = data["session"].ToString();
            Umeng.GA.ProfileSignIn(LocalDataMgr.UID);
        }
    }

    private void OnSecurityBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SecurityPanel);
    }

    private void OnChangeNameBtnClick(GameObject go)
    {

        // Opens GetCodePanel1 and passes the change-name panel's name as its argument; the
        // password button does the same with ChangePasswordPanel.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.GetCodePanel1 , GamePanelResName.ChangeNamePanel);
    }

    private void OnChangePasswordBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.GetCodePanel1, GamePanelResName.ChangePasswordPanel);
    }

    /// <summary>
    /// Sex is written locally before the request and is not rolled back, since
    /// HttpChangeSexCallBack ignores the reply.
    /// </summary>
    private void OnMaleTGClick(GameObject go)
    {
        LocalDataMgr.Sex = (int)RoleSex.Male;
        NetworkUpdater.Instance.HttpReqChangeSex(HttpChangeSexCallBack, LocalDataMgr.UID, LocalDataMgr.Sex);
    }

    private void OnFemaleTGClick(GameObject go)
    {
        LocalDataMgr.Sex = (int)RoleSex.Female;
        NetworkUpdater.Instance.HttpReqChangeSex(HttpChangeSexCallBack, LocalDataMgr.UID, LocalDataMgr.Sex);
    }

    void HttpChangeSexCallBack(LitJson.JsonData data)
    {

    }

    private void RegisterChangeEventHandler(object sender, System.EventArgs e)
    {
        // Only BoolResultEventArgs carries the new state; other argument types leave the layout
        // unchanged.
        if (e is BoolResultEventArgs)
        {
            isRegistered = (e as BoolResultEventArgs).Result;
            registerPanel.SetActive(isRegistered);
            unregisterPanel.SetActive(!isRegistered);
        }
    }

    private void UserNameChangeEventHandler(object sender, System.EventArgs e)
    {
        userNamelbl.text = LocalDataMgr.UserName;
        // The popup list is rebuilt so that its first entry matches the new name.
        UserNamePopup.items = new System.Collections.Generic.List<string>() { LocalDataMgr.UserName, "切换用户" };
        ChooseUserName.text = LocalDataMgr.UserName;
    }

    private void OnIconBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.HeadIconsPopPanel);
    }

    /// <summary>
    /// Reapplies the IconBtn sprite from LocalDataMgr.Touxiang.
    /// </summary>
    private void TouXiangChangeEventHandler(object sender, EventArgs e)
    {        
        RefreshUI();
    }

    private void AgeChangeEventHandler(object sender, EventArgs e)
    {
        // Detaching onChange first stops the value write below from calling OnAgeChangeCallback
        // and sending the age back to the server. A fresh one-entry list is attached afterwards.
        ageIpt.onChange = null;
        ageIpt.value = LocalDataMgr.Age.ToString();
        ageIpt.onChange = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(OnAgeChangeCallback) };
    }

    private void SexChangeEventHandler(object sender, EventArgs e)
    {
		// A Random setting gets a random pick for display only: Range(1, 3) on ints returns 1 or
		// 2, and LocalDataMgr.Sex stays Random.
		int sex = LocalDataMgr.Sex == (int)RoleSex.Random ? UnityEngine.Random.Range(1, 3) : LocalDataMgr.Sex;
        maleTG.value = (sex == (int)RoleSex.Male);
        femaleTG.value = (sex == (int)RoleSex.Female);
    }

    /// <summary>
    /// Maps Touxiang values 1 to 6 to their IconBtn sprites; any other value keeps the current
    /// sprite.
    /// </summary>
    void RefreshUI()
    {
        switch (LocalDataMgr.Touxiang)
        {
            case 1:
                IconBtn.normalSprite = "y-touxiang1";
                break;

            case 2:
                IconBtn.normalSprite = "y-touxiang2";
                break;

            case 3:
                IconBtn.normalSprite = "y-touxiang3";
                break;

            case 4:
                IconBtn.normalSprite = "y-touxiang4";
                break;

            case 5:
                IconBtn.normalSprite = "y-touxiang5";
                break;

            case 6:
                IconBtn.normalSprite = "y-touxiang6";
                break;
        }
    }

    /// <summary>
    /// 选择用户
    /// </summary>
    public void OnAccountChangeCallback()
    {
        // Reselecting the shown name does nothing. Picking the fixed second entry opens the login
        // panel and keeps the old name in the label; any other entry becomes the label text.
        if (ChooseUserName.text != UserNamePopup.value)
        {
            if (UserNamePopup.value == "切换用户")
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.NewLoginPanel);
            }
            else
            {
                ChooseUserName.text = UserNamePopup.value;
            }
        }

    }

    /// <summary>
    /// Each tab shows one of the three setting views and hides the other two.
    /// </summary>
    private void OnTab1Click(GameObject go)
    {
        userSettingView.Show();
        gameSettingView.Hide();
        operationSettingView.Hide();
    }

    private void OnTab2Click(GameObject go)
    {
        userSettingView.Hide();
        gameSettingView.Show();
        operationSettingView.Hide();
    }

    private void OnTab3Click(GameObject go)
    {
        userSettingView.Hide();
        gameSettingView.Hide();
        operationSettingView.Show();
    }
    /// <summary>
    /// 开机注册登陆最终用户协议界面逻辑
    /// </summary>
    /// <param name="go"></param>
    private void OnAgreementBtnClick(GameObject go)
    {
        // The register button is enabled only while the agreement toggle is on.
        registerBtn.isEnabled = agreementBtn.value;

    }
    /// <summary>
    /// Opens the policy panel when the policy label is clicked.
    /// </summary>
    private void OnPolicyLabelClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PolicyPanel);
    }
}
