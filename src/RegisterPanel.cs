using LitJson;
using System;
using UnityEngine;

public class RegisterPanel : UIBase
{
    private GameObject closeBtn;
    private UIButton getCodeBtn; 
    private UIInput phoneNumIpt;
    private UIInput codeIpt;
    private UIInput passwordIpt;
    private GameObject CommitBtn;

    private string panelType;

    private UILabel title;
    private UILabel getCodeBtnLabel;

    private uint reGetCountDownTimeID;
    private int reGetCountDown = 60;

    public RegisterPanel()
    {
    }

    public override void Init()
    {
        base.Init();
        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");

        getCodeBtn = _OPLogicBase.GetGameObject("getCodeBtn").GetComponent<UIButton>();
        phoneNumIpt = _OPLogicBase.GetGameObject("phoneNumIpt").GetComponent<UIInput>();
        codeIpt = _OPLogicBase.GetGameObject("codeIpt").GetComponent<UIInput>();
        passwordIpt = _OPLogicBase.GetGameObject("passwordIpt").GetComponent<UIInput>();

        CommitBtn = _OPLogicBase.GetGameObject("CommitBtn");
        title = _OPLogicBase.GetGameObject("Title").GetComponent<UILabel>();
        getCodeBtnLabel = _OPLogicBase.GetGameObject("getCodeBtnLabel").GetComponent<UILabel>();

    }


    private void AddEvent()
    {
        UIEventListener.Get(closeBtn).onClick = this.OnCloseBtnClick;
        UIEventListener.Get(getCodeBtn.gameObject).onClick = this.OnGetCodeBtnClick;
        UIEventListener.Get(CommitBtn).onClick = this.OnCommitBtnClick;
    }

    private void RemoveEvent()
    {
        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(getCodeBtn.gameObject).onClick = null;
        UIEventListener.Get(CommitBtn).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);
        panelType = arg.ToString();
        if (panelType == "reg")
        {
            title.text = "注册账号";
        }
        else if(panelType == "forget")
        {
            title.text = "忘记用户名或密码"; 
        }

        if(reGetCountDownTimeID == 0)
        {
            getCodeBtnLabel.text = "获取验证码";
        }
        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    private void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.RegisterPanel);
    }


    private void OnGetCodeBtnClick(GameObject go)
    {
        if (phoneNumIpt.value.Length == 11)
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.DialogPanel, new string[] { panelType, phoneNumIpt.value });
            UIBase dialogBase = null;
            if (Singleton<UIManager>.Instance.UIDict.TryGetValue(GamePanelResName.DialogPanel, out dialogBase))
            {
                DialogPanel dialog = dialogBase as DialogPanel;
                dialog.OKCallBack = OnOKCallBack;
            }
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("号码不正确!", PopType.Warning);
        }
    }

    private void OnOKCallBack(object arg)
    {
        UIBase dialogBase = null;
        if (Singleton<UIManager>.Instance.UIDict.TryGetValue(GamePanelResName.DialogPanel, out dialogBase))
        {
            DialogPanel dialog = dialogBase as DialogPanel;
            dialog.OKCallBack = null;
        }

        getCodeBtn.isEnabled = false;
        reGetCountDown = 60;
        reGetCountDownTimeID = TimerHeap.AddTimer(1000, 1000, ReGetCountDownCallBack);
    }

    private void ReGetCountDownCallBack()
    {
        --reGetCountDown;
        getCodeBtnLabel.text = string.Format("{0}s后重新获取", reGetCountDown);
        if(reGetCountDown <= 0)
        {
            getCodeBtn.isEnabled = true;
            getCodeBtnLabel.text = string.Format("重新获取", reGetCountDown); 
            TimerHeap.DelTimer(reGetCountDownTimeID);
            reGetCountDownTimeID = 0;
        } 
    }


    private void OnCommitBtnClick(GameObject go)
    {
        if(phoneNumIpt.value.Length != 11)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("号码不正确!", PopType.Warning);
            return;
        }
        if (codeIpt.value.Length != 6)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("验证码不正确!", PopType.Warning);
            return;
        }
        if(string.IsNullOrEmpty(passwordIpt.value))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("密码为空!", PopType.Warning);
            return;
        }
        if (panelType == "reg")
        {
            NetworkUpdater.Instance.HttpReqRegister
                (RegisterCallBack, LocalDataMgr.UID, phoneNumIpt.value,codeIpt.value, SecretInfo.ToMd5(passwordIpt.value));
        }
        else if (panelType == "forget")
        {
            NetworkUpdater.Instance.HttpReqSetForgetPassword
                (SetForgetPasswordCallBack, phoneNumIpt.value, codeIpt.value, SecretInfo.ToMd5(passwordIpt.value));
        }
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.RegisterPanel);
    }
            

    private void RegisterCallBack(JsonData data)
    {
        int result = int.Parse(data["result"].ToString());
        if(result == 1)
        {
            SinginAwardVo vo = new SinginAwardVo();
            vo.type =2;
            vo.number = 10;
            vo.tipText = "注册成功";
            if (data.Keys.Contains("const_type"))
            {
                vo.type = int.Parse(data["const_type"].ToString());
            }
            if (data.Keys.Contains("const_value"))
            {
                vo.number = int.Parse(data["const_value"].ToString());
            }
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignGotAwardPopPanel, vo);
            LocalDataMgr.Phone = phoneNumIpt.value;
            LocalDataMgr.Password = SecretInfo.ToMd5(passwordIpt.value);
            Singleton<EventManager>.Instance.FireEvent("RegisterChange", this, new BoolResultEventArgs() { Result =true });
            Singleton<EventManager>.Instance.FireEvent("PhoneChange", this, new StringResultEventArgs() { Result = phoneNumIpt.value });
        }
    }

    private void SetForgetPasswordCallBack(JsonData data)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, "恭喜你，修改成功！");
    } 
}
