/*
 * Security panel showing the stored phone number, with a close button and a modify button that
 * swaps this panel for OperationTipsPanel. The number is read from LocalDataMgr.Phone on each show
 * and then follows "PhoneChange" events, whose listener is attached only while the panel is open.
 */
using UnityEngine;

public class SecurityPanel : UIBase
{
    private GameObject closeBtn;
    private GameObject modifyBtn;
    private UILabel phoneNum;
    public SecurityPanel() { }

    public override void Init()
    {
        base.Init();
        closeBtn = this._OPLogicBase.GetGameObject("CloseBtn");
        modifyBtn = this._OPLogicBase.GetGameObject("modifyBtn");
        phoneNum = this._OPLogicBase.GetGameObject("phoneNum").GetComponent<UILabel>();
    }
    //添加事件
    private void AddEvent()
    {
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(modifyBtn).onClick = OnModifyBtnClick;
        Singleton<EventManager>.Instance.AddEventListener("PhoneChange", PhoneChangeEventHandler);

    }
    //移除事件
    private void RemoveEvent()
    {
        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(modifyBtn).onClick = null;
        Singleton<EventManager>.Instance.RemoveEventListener("PhoneChange", PhoneChangeEventHandler);
    }

    public override void ShowUI(string uiName, object arg = null)
    {

        base.ShowUI(uiName);
        // Re-read on every show because changes made while the panel is closed arrive with no
        // listener attached.
        phoneNum.text = LocalDataMgr.Phone;
        //添加事件
        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        //移除事件
        RemoveEvent();
    }

    private void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.SecurityPanel);
    }

    private void OnModifyBtnClick(GameObject go)
    {
        // Closing through UIManager runs CloseUI, removing the listeners and marking the panel
        // hidden, before the next panel opens.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.SecurityPanel);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperationTipsPanel);
    }
    private void PhoneChangeEventHandler(object sender, System.EventArgs e)
    {
        // Other argument types leave the number as is.
        if (e is StringResultEventArgs)
        {
            phoneNum.text = (e as StringResultEventArgs).Result;
        }
    }
}
