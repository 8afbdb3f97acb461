/*
 * Second step of code verification. ShowUI receives the target panel key and the phone number, and
 * starts a 60-second cooldown before another code may be requested. Next stays disabled until the
 * input holds exactly six characters, and then sends the code for checking. A successful response
 * closes this panel and opens the target panel. Back reopens GetCodePanel1 with the same target.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;


public class GetCodePanel2 : UIBase
{
    private GameObject closeBtn;

    private string afterGetCodePanel;

    private GameObject backBtn;
    private UIButton nextBtn;
    private UIInput codeIpt;
    private UIButton getCodeBtn;
    private UILabel phoneNumlbl;
    private UISprite nextBtnSp;

    #region 计数
    private UILabel getCodeLabel;
    /// <summary>
    /// Cooldown timer id, where 0 means no timer. Both the countdown end and CloseUI reset it to 0.
    /// </summary>
    uint reGetCountDownTimeID = 0;
    int reGetCountDown = 60;
    #endregion


    public override void Init()
    {
        base.Init();
        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        backBtn = _OPLogicBase.GetGameObject("BackBtn");
        nextBtn = _OPLogicBase.GetGameObject("NextBtn").GetComponent<UIButton>();
        codeIpt = _OPLogicBase.GetGameObject("codeIpt").GetComponent<UIInput>();
        getCodeBtn = _OPLogicBase.GetGameObject("getCodeBtn").GetComponent<UIButton>();
        phoneNumlbl = _OPLogicBase.GetGameObject("phoneNumlbl").GetComponent<UILabel>();
        nextBtnSp = _OPLogicBase.GetGameObject("NextBtn").GetComponent<UISprite>();
        getCodeLabel = _OPLogicBase.GetGameObject("getCodeLabel").GetComponent<UILabel>();
    }

    void AddEvent()
    {
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(backBtn).onClick = OnBackBtnClick;
        UIEventListener.Get(nextBtn.gameObject).onClick = OnNextBtnClick;
        UIEventListener.Get(getCodeBtn.gameObject).onClick = OnGetCodeBtnClick;
        // Next starts disabled on each showing. OnCodeChangeCallback then enables it based on the
        // input length.
        nextBtn.isEnabled = false;
        // The onChange list is replaced rather than appended to, so reopening the panel does not
        // register the callback twice.
        codeIpt.onChange = new List<EventDelegate> { new EventDelegate(OnCodeChangeCallback) };
    }

    void RemoveEvent()
    {
        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(backBtn).onClick = null;
        UIEventListener.Get(nextBtn.gameObject).onClick = null;
        UIEventListener.Get(getCodeBtn.gameObject).onClick = null;
        codeIpt.onChange = null;

    }

    public override void ShowUI(string uiName, System.Object arg = null)
    {
        base.ShowUI(uiName, null);
        afterGetCodePanel = (arg as string[])[0];
        phoneNumlbl.text = (arg as string[])[1];

        reGetCountDown = 60;
        // The cooldown starts at once because GetCodePanel1 has just requested a code.
        reGetCountDownTimeID = TimerHeap.AddTimer(1000, 1000, ReGetCountDownCallBack);
        getCodeLabel.text = string.Format("{0}s后重新获取", reGetCountDown);
        getCodeBtn.isEnabled = false;

        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
        if (reGetCountDownTimeID > 0)
        {
            TimerHeap.DelTimer(reGetCountDownTimeID);
            reGetCountDownTimeID = 0;
        }
    }

    public void OnCodeChangeCallback()
    {
        if (codeIpt.value.Length == 6)
        {
            nextBtn.isEnabled = true;
        }
        else
        {
            nextBtn.isEnabled = false;
        }
    }

    void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.GetCodePanel2);
    }

    void OnBackBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.GetCodePanel2);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.GetCodePanel1, afterGetCodePanel);
    }

    void OnNextBtnClick(GameObject go)
    {
        // This repeats the six-character check, because the button state alone is not relied on.
        if (codeIpt.value.Length != 6)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("验证码不正确!", PopType.Warning);
            return;
        }
        NetworkUpdater.Instance.HttpReqCheckChangeCode(new HttpCallBack(CheckChangeCodeCallBack), LocalDataMgr.UID, codeIpt.value);
    }

    void CheckChangeCodeCallBack(JsonData data)
    {
        //跳转面板
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.GetCodePanel2);
        // Opens the panel named by the key passed in from GetCodePanel1, with no argument.
        Singleton<UIManager>.Instance.ShowUI(afterGetCodePanel, null);
    }

    /// <summary>
    /// Reachable only after the cooldown re-enables the button. It sends a new code request and
    /// restarts the same 60-second countdown.
    /// </summary>
    void OnGetCodeBtnClick(GameObject go)
    {
        NetworkUpdater.Instance.HttpReqGetChangeCode(null,LocalDataMgr.UID);
        reGetCountDown = 60;
        reGetCountDownTimeID = TimerHeap.AddTimer(1000, 1000, ReGetCountDownCallBack);
        getCodeLabel.text = string.Format("{0}s后重新获取", reGetCountDown);
        getCodeBtn.isEnabled = false;
    }

    void ReGetCountDownCallBack()
    {
        reGetCountDown = reGetCountDown - 1;
        // The label counts down by one on each tick. For example, after three ticks it reads
        // "57s…".
        getCodeLabel.text = string.Format("{0}s后重新获取", reGetCountDown);
        if (reGetCountDown <= 0)
        {
            getCodeBtn.isEnabled = true;
            // At zero, the button is re-enabled and the label switches to its fixed text. The
            // extra format argument is ignored because the template has no placeholder.
            getCodeLabel.text = string.Format("重新获取", reGetCountDown);
            TimerHeap.DelTimer(reGetCountDownTimeID);
            reGetCountDownTimeID = 0;
        }
    }
}
