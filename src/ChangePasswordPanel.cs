/*
 * Changes the account password. OK rejects empty input and lengths outside 8 to 14, then sends the
 * UID, the stored password from LocalDataMgr and the MD5 of the new one. On success the panel
 * closes and the MD5 of the new password replaces the stored value, which a later change then
 * sends as the current password.
 */
using UnityEngine;

public class ChangePasswordPanel : UIBase
{
    private GameObject closeBtn = null;
    private GameObject okBtn = null;
    private UIInput NewPasswordIpt = null;

    public override void Init()
    {
        base.Init();
        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        okBtn = _OPLogicBase.GetGameObject("OKBtn");
        NewPasswordIpt = _OPLogicBase.GetGameObject("NewPasswordIpt").GetComponent<UIInput>();
    }

    void AddEvent()
    {
        UIEventListener.Get(this.closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(this.okBtn).onClick = OnOKBtnClick;
    }

    void RemoveEvent()
    {
        UIEventListener.Get(this.closeBtn).onClick = null;
        UIEventListener.Get(this.okBtn).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);
        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    private void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.ChangePasswordPanel);
    }
    private void OnOKBtnClick(GameObject go)
    {
        if (string.IsNullOrEmpty(this.NewPasswordIpt.value))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("密码不能为空!", PopType.Warning);
            return;
        }
        // The bounds are inclusive: 8 and 14 characters pass, while 7 or 15 are rejected.
        if (NewPasswordIpt.value.Length < 8 || NewPasswordIpt.value.Length > 14)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("密码长度不对!", PopType.Warning);
            return;
        }
        NetworkUpdater.Instance.HttpReqChangePassword(ChangePasswordCallBack, LocalDataMgr.UID, LocalDataMgr.Password, SecretInfo.ToMd5(NewPasswordIpt.value));
    }

    private void ChangePasswordCallBack(LitJson.JsonData data)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.ChangePasswordPanel);
        // Stores the hash rather than the plain text, keeping LocalDataMgr.Password in the same
        // form as the new password sent in the request.
        LocalDataMgr.Password = SecretInfo.ToMd5(NewPasswordIpt.value);
    }
}
