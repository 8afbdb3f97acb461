/*
 * Lets the user rename the account. OK rejects an empty name, and also any name that
 * UnsafeConfig.CheckTextSafe refuses, in which case it selects the input again. Otherwise it sends
 * the new name with the UID over HTTP. The callback closes the panel, stores the name in
 * LocalDataMgr and fires UserNameChange carrying it.
 */
using UnityEngine;

public class ChangeNamePanel : UIBase
{
    private GameObject closeBtn = null;
    private GameObject okBtn = null;
    private UIInput NewNameIpt = null;

    public override void Init()
    {
        base.Init();
        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        okBtn = _OPLogicBase.GetGameObject("OKBtn");
        NewNameIpt = _OPLogicBase.GetGameObject("NewNameIpt").GetComponent<UIInput>();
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
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.ChangeNamePanel);
    }
    private void OnOKBtnClick(GameObject go)
    {
        if (string.IsNullOrEmpty(this.NewNameIpt.value))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("名称不能为空!", PopType.Warning);
            return;
        }
        // Emptiness is checked first, so CheckTextSafe only ever sees non-empty text.
        if (!UnsafeConfig.CheckTextSafe(NewNameIpt.value))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("名称包含敏感词汇！", PopType.Warning);
            NewNameIpt.isSelected = true;
            return;
        }
        NetworkUpdater.Instance.HttpReqChangeUserName(ChangeUserNameCallBack, LocalDataMgr.UID, NewNameIpt.value);
    }

    private void ChangeUserNameCallBack(LitJson.JsonData data)
    {
        // The stored and broadcast name is read from the input field, not from the response data.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.ChangeNamePanel);
        LocalDataMgr.UserName = NewNameIpt.value;
        Singleton<EventManager>.Instance.FireEvent("UserNameChange", this, new StringResultEventArgs() { Result = NewNameIpt.value });
    }
}
