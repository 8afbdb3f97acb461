/*
 * A phone-number login panel. On OK it checks that the account and password are filled and that
 * the account is an 11-digit number, then sends the phone and an MD5 hash of the password to the
 * server. On success, PhoneLoginCallBack closes the panel, copies the profile fields and session
 * into LocalDataMgr and NetworkUpdater, stores the phone and hashed password, and fires change
 * events. It then clears the inputs and restarts the analytics profile under the new uid. Handlers
 * are attached on ShowUI and removed on CloseUI, and the forget button swaps to the register panel
 * with the argument "forget".
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 登录，登录失败
/// </summary>
public class NewLoginPanel : UIBase
{
    GameObject okBtn;
    UIInput accountIpt;
    UIInput passwordIpt;
    GameObject forgetBtn; //忘记密码
    GameObject closeBtn;//关闭按钮

    public override void Init()
    {
        base.Init();
        okBtn = _OPLogicBase.GetGameObject("OKBtn");
        accountIpt = _OPLogicBase.GetGameObject("AccountIpt").GetComponent<UIInput>();
        passwordIpt = _OPLogicBase.GetGameObject("PasswordIpt").GetComponent<UIInput>();
        forgetBtn = _OPLogicBase.GetGameObject("forgetBtn");
        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
    }
    void AddEvent()
    {
        UIEventListener.Get(okBtn, true).onClick = OnOKBtnClick;
        UIEventListener.Get(forgetBtn, true).onClick = OnForgetBtnClick;
        UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
    }
    void RemoveEvent()
    {
        UIEventListener.Get(okBtn, true).onClick = null;
        UIEventListener.Get(forgetBtn, true).onClick = null;
        UIEventListener.Get(closeBtn, true).onClick = null;
    }
    public override void ShowUI(string uiName, object arg = null)
    {
        // The arg passed in is not forwarded; the base always receives null.
        base.ShowUI(uiName, null);
        AddEvent();
    }
    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }
    /// <summary>
    /// 登录按钮点击
    /// </summary>
    /// <param name="go"></param>
    void OnOKBtnClick(GameObject go)
    {
        if (string.IsNullOrEmpty(accountIpt.value))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("账号不能为空!", PopType.Warning);
            return;
        }
        if (string.IsNullOrEmpty(passwordIpt.value))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("密码不能为空!", PopType.Warning);
            return;
        }
        long phone = -1;
        // Both tests must pass. An 11-digit number is accepted, while a 10-digit value or one
        // containing letters gets the phone-number warning and no request is sent.
        if (long.TryParse(accountIpt.value, out phone) && accountIpt.value.Length == 11)
        {
            NetworkUpdater.Instance.HttpReqPhoneLogin(PhoneLoginCallBack, accountIpt.value, SecretInfo.ToMd5(passwordIpt.value));

        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("手机号不正确!", PopType.Warning);
        }
    }
    //即手机号登录
    void PhoneLoginCallBack(LitJson.JsonData data)
    {
        // The panel closes first, yet the inputs are still read below for the stored phone and
        // password hash, and are cleared only after that.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.NewLoginPanel);
        LocalDataMgr.UID = data["uid"].ToString();
        LocalDataMgr.UserName = data["username"].ToString();
        // Each numeric field goes through int.Parse, so a non-numeric value throws partway through
        // and leaves LocalDataMgr partly updated.
        LocalDataMgr.Sex = int.Parse(data["sex"].ToString());
        LocalDataMgr.Age = int.Parse(data["age"].ToString());
        LocalDataMgr.Star = int.Parse(data["star"].ToString());
        LocalDataMgr.PPID = int.Parse(data["ppid"].ToString());
        LocalDataMgr.Touxiang = int.Parse(data["head"].ToString());
        LocalDataMgr.HeadImage = int.Parse(data["head_image"].ToString());
        LocalDataMgr.MyURL = data["myurl"].ToString();
        NetworkUpdater.Instance.Session = data["session"].ToString();
        LocalDataMgr.Phone = accountIpt.value;
        // Only the hash is kept, the same value that was sent in the request.
        LocalDataMgr.Password = SecretInfo.ToMd5(passwordIpt.value);
        Singleton<EventManager>.Instance.FireEvent("PhoneChange", this, new StringResultEventArgs() { Result = LocalDataMgr.Phone });
        Singleton<EventManager>.Instance.FireEvent("UserNameChange", this, new StringResultEventArgs() { Result = LocalDataMgr.Phone });
        Singleton<EventManager>.Instance.FireEvent("AgeChange", this, new StringResultEventArgs() { Result = LocalDataMgr.Phone });
        Singleton<EventManager>.Instance.FireEvent("SexChange", this, new StringResultEventArgs() { Result = LocalDataMgr.Phone });
        accountIpt.value = null;
        passwordIpt.value = null;
        Singleton<EventManager>.Instance.FireEvent("RegisterChange", this, new BoolResultEventArgs() { Result = true });
        // Any previous analytics profile is signed off before signing in under the new uid.
        Umeng.GA.ProfileSignOff();
        Umeng.GA.ProfileSignIn(LocalDataMgr.UID);
    }
    //登录
    void LoginCallBack(LitJson.JsonData data)
    {
        LocalDataMgr.UID = data["uid"].ToString();
        LocalDataMgr.UserName = data["username"].ToString();
        LocalDataMgr.Sex = int.Parse(data["sex"].ToString());
        LocalDataMgr.Age = int.Parse(data["age"].ToString());
        LocalDataMgr.Password = SecretInfo.ToMd5(passwordIpt.value);
        Singleton<EventManager>.Instance.FireEvent("UserNameChange", this, new StringResultEventArgs() { Result = LocalDataMgr.Phone });
        Singleton<EventManager>.Instance.FireEvent("AgeChange", this, new StringResultEventArgs() { Result = LocalDataMgr.Phone });
        Singleton<EventManager>.Instance.FireEvent("SexChange", this, new StringResultEventArgs() { Result = LocalDataMgr.Phone });
    }
    /// <summary>
    /// 忘记密码
    /// </summary>
    /// <param name="go"></param>
    void OnForgetBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.NewLoginPanel);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RegisterPanel, "forget");
    }
    void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.NewLoginPanel);
    }
}
