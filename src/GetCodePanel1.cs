/*
 * Asks for a phone number as the first step of getting a verification code. The ShowUI argument
 * names the panel to open once the code is verified. When Next is pressed with an 11-character
 * number, a code request is sent for the logged-in user's UID. The response then opens
 * GetCodePanel2 with the target panel and the typed number.
 */
using LitJson;
using System;
using UnityEngine;


public class GetCodePanel1 : UIBase
{
    private GameObject closeBtn;
    private string afterGetCodePanel;
    private GameObject nextBtn;
    private UIInput phoneNumIpt;

    public override void Init()
    {
        base.Init();
        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        nextBtn = _OPLogicBase.GetGameObject("NextBtn");
        phoneNumIpt = _OPLogicBase.GetGameObject("phoneNumIpt").GetComponent<UIInput>();
    }

    void AddEvent()
    {
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(nextBtn).onClick = OnNextBtnClick;
    }

    void RemoveEvent()
    {
        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(nextBtn).onClick = null;
    }

    public override void ShowUI(string uiName, System.Object arg = null)
    {
        base.ShowUI(uiName, null);
        // arg must be non-null, because it is turned into the target panel key here.
        afterGetCodePanel = arg.ToString();
        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.GetCodePanel1);
    }

    void OnNextBtnClick(GameObject go)
    {
        // Only the length is checked, so any 11 characters pass.
        if (phoneNumIpt.value.Length == 11)
        {
            // The request is keyed by LocalDataMgr.UID, so the typed number is only carried
            // forward for display in the next panel.
            NetworkUpdater.Instance.HttpReqGetChangeCode(new HttpCallBack(GetChangeCodeCallBack),LocalDataMgr.UID);
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("号码不正确!", PopType.Warning);
        }
        
    }



    void GetChangeCodeCallBack(JsonData data)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.GetCodePanel1);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.GetCodePanel2, new string[] { afterGetCodePanel, phoneNumIpt.value });
    }
}
