/*
 * Binds a new phone number to the account using a verification code. Get code accepts an
 * 11-character number, asks for confirmation in DialogPanel and attaches OnOKCallBack to it.
 * Confirming disables the button and starts a 60-step countdown that updates the button label on
 * each tick and re-enables the button at zero. Commit checks the number and a 6-character code,
 * then sends both with the UID over HTTP. On success the number is stored in LocalDataMgr,
 * PhoneChange is fired, the panel closes and a ConfirmPanel message is shown.
 */
using LitJson;
using UnityEngine;

public class ChangeBindPanel : UIBase
{
    private GameObject closeBtn = null;
    private UIButton getCodeBtn = null;
    private UIInput phoneNumIpt = null;
    private GameObject CommitBtn = null;
    private UIInput codeIpt = null;
    private UILabel getCodeBtnLabel = null;
    /// <summary>
    /// Nonzero while the countdown timer is running; ShowUI checks it so that reopening the panel
    /// mid-countdown keeps the countdown label.
    /// </summary>
    private uint reGetCountDownTimeID = 0;
    private int reGetCountDown = 60;

    public override void Init()
    {
        base.Init();
        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        getCodeBtn = _OPLogicBase.GetGameObject("getCodeBtn").GetComponent<UIButton>();
        phoneNumIpt = _OPLogicBase.GetGameObject("phoneNumIpt").GetComponent<UIInput>();
        CommitBtn = _OPLogicBase.GetGameObject("CommitBtn");
        codeIpt = _OPLogicBase.GetGameObject("codeIpt").GetComponent<UIInput>();
        getCodeBtnLabel = _OPLogicBase.GetGameObject("getCodeBtnLabel").GetComponent<UILabel>();
    }

    void AddEvent()
    {
        UIEventListener.Get(this.closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(this.getCodeBtn.gameObject).onClick = OnGetCodeBtnClick;
        UIEventListener.Get(this.CommitBtn).onClick = OnCommitBtnClick;
    }

    void RemoveEvent()
    {
        UIEventListener.Get(this.closeBtn).onClick = null;
        UIEventListener.Get(this.getCodeBtn.gameObject).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);
        if (this.reGetCountDownTimeID == 0)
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
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.ChangeBindPanel);
    }
    private void OnGetCodeBtnClick(GameObject go)
    {
        // Only the character count is checked, which must be exactly 11; the number is then shown
        // in DialogPanel with the "bind" tag for the user to confirm.
        if (this.phoneNumIpt.value.Length == 11)
        {
            //弹出对话框， 确认手机是否正确
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.DialogPanel, new string[] { "bind", phoneNumIpt.value });
            UIBase panel = null;
            // The OK callback is attached only if DialogPanel is found in UIDict after being
            // shown; without it the countdown never starts.
            if (Singleton<UIManager>.Instance.UIDict.TryGetValue(GamePanelResName.DialogPanel, out panel))
            {
                DialogPanel dPanel = panel as DialogPanel;
                dPanel.OKCallBack = OnOKCallBack;
            }
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("号码不正确!", PopType.Warning);
        }
    }

    private void OnOKCallBack(object arg)
    {
        UIBase panel = null;
        if (Singleton<UIManager>.Instance.UIDict.TryGetValue(GamePanelResName.DialogPanel, out panel))
        {
            DialogPanel dPanel = panel as DialogPanel;
            // Detaches itself from the shared DialogPanel so a later use of that dialog does not
            // restart this countdown.
            dPanel.OKCallBack = null;
        }
        this.getCodeBtn.isEnabled = false;
        this.reGetCountDown = 60;
        // Ticks every 1000 after an initial delay of 1000; the button stays disabled until the
        // countdown reaches 0.
        this.reGetCountDownTimeID = TimerHeap.AddTimer(1000, 1000, this.ReGetCountDownCallBack);
    }

    private void ReGetCountDownCallBack()
    {
        // Example: starting from 60, the first tick shows 59 and the sixtieth tick reaches 0,
        // which re-enables the button, sets the retry label, deletes the timer and resets the id
        // to 0 so ShowUI can reset the label again.
        this.reGetCountDown--;
        getCodeBtnLabel.text = string.Format("{0}s后重新获取", this.reGetCountDown);
        if (this.reGetCountDown <= 0)
        {
            this.getCodeBtn.isEnabled = true;
            getCodeBtnLabel.text = string.Format("重新获取", this.reGetCountDown);
            TimerHeap.DelTimer(this.reGetCountDownTimeID);
            this.reGetCountDownTimeID = 0;
        }
    }
    private void OnCommitBtnClick(GameObject go)
    {
        // Both checks are length-only, 11 characters for the number and 6 for the code; the first
        // check that fails shows its warning and stops.
        if (this.phoneNumIpt.value.Length != 11)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("号码不正确!", PopType.Warning);
            return;
        }
        if (this.codeIpt.value.Length != 6)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("验证码不正确!", PopType.Warning);
            return;
        }
        NetworkUpdater.Instance.HttpReqChangePhoneNum(ChangePhoneNumCallBack, LocalDataMgr.UID, this.phoneNumIpt.value, this.codeIpt.value);
    }

    private void ChangePhoneNumCallBack(JsonData data)
    {
        // Runs when the HTTP layer calls back; the number is read from the input again, so it is
        // whatever the field holds at that moment.
        LocalDataMgr.Phone = this.phoneNumIpt.value;
        Singleton<EventManager>.Instance.FireEvent("PhoneChange", this, new StringResultEventArgs() { Result = this.phoneNumIpt.value });
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.ChangeBindPanel);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, "恭喜你，绑定成功！");
    }
}
