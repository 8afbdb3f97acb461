/*
 * Shows a yes/no confirmation dialog whose layout and Yes action depend on a type string passed in
 * with a message. For the reg, bind and forget types it shows the message as a phone number, and
 * Yes sends the matching verification-code request for it. For quitBattle it shows the message as
 * text, and Yes returns to the login stage. Both buttons close the panel and then call the
 * optional callbacks that callers assign.
 */
using LitJson;
using System;
using UnityEngine;



public class DialogPanel : UIBase
{
    #region 组件成员
    /// <summary>
    /// 取消按钮
    /// </summary>
    private GameObject cancelBtn;

    /// <summary>
    /// 确定按钮
    /// </summary>
    private GameObject yesBtn;
    /// <summary>
    /// 开场白
    /// </summary>
    private UILabel Des1;
    /// <summary>
    /// 手机号码
    /// </summary>
    private UILabel phoneNumLbl;

    /// <summary>
    /// 确认
    /// </summary>
    private UILabel Des2;

    /// <summary>
    /// 消息体
    /// </summary>
    private string msg;
    #endregion


    /// <summary>
    /// 种类标记
    /// </summary>
    private string openType;

    #region 委托
    /// <summary>
    /// Called after the Yes action with a null argument. CloseUI does not clear these callbacks, so
    /// one set for one showing stays in place for the next.
    /// </summary>
    public Action<System.Object> OKCallBack;//既然使用的是系统的，那么就不需要定义名字，直接定义类型即可
    public Action<System.Object> CanelCallBack;
    #endregion

    #region 基类方法
    public override void Init()
    {
        base.Init();
        cancelBtn = _OPLogicBase.GetGameObject("cancelBtn");
        yesBtn = _OPLogicBase.GetGameObject("yesBtn");
        Des1 = _OPLogicBase.GetGameObject("Des1").GetComponent<UILabel>();
        phoneNumLbl = _OPLogicBase.GetGameObject("PhoneNum").GetComponent<UILabel>();
        Des2 = _OPLogicBase.GetGameObject("Des2").GetComponent<UILabel>();
    }
    void AddEvent()
    {
        UIEventListener.Get(cancelBtn).onClick = OnCancelBtnClick;
        UIEventListener.Get(yesBtn).onClick = OnYesBtnClick;
    }
    void RemoveEvent()
    {
        UIEventListener.Get(cancelBtn).onClick = null;
        UIEventListener.Get(yesBtn).onClick = null;
    }
    /// <summary>
    /// 打开，传入类型
    /// </summary>
    /// <param name="uiName"></param>
    /// <param name="arg"></param>
    public override void ShowUI(string uiName, System.Object arg = null)
    {
        base.ShowUI(uiName, null);
        // arg must be a string array with at least two entries, holding the type and then the
        // message. Anything else throws here.
        openType = (arg as string[])[0];
        msg  = (arg as string[])[1];

        // The two label groups exclude each other. A type that matches neither branch leaves
        // whatever visibility the last showing set.
        if (openType == "reg" || openType == "bind" || openType == "forget")
        {
            Des1.gameObject.SetActive(true);
            phoneNumLbl.gameObject.SetActive(true);
            Des2.gameObject.SetActive(false);
            // For example, a msg of 13800000000 shows as "+86 13800000000".
            phoneNumLbl.text = "+86 " + msg;
        }
        if (openType == "quitBattle")
        {
            
            Des1.gameObject.SetActive(false);
            phoneNumLbl.gameObject.SetActive(false);
            Des2.gameObject.SetActive(true);
            Des2.text = msg;
        }

        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }


    /// <summary>
    /// 取消按钮处理
    /// </summary>
    void OnCancelBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.DialogPanel);
        if (CanelCallBack != null)
        {
            CanelCallBack(null);
        }
    }

    /// <summary>
    /// 确定按钮的处理
    /// </summary>
    void OnYesBtnClick(GameObject go)
    {
        // The dialog closes before the action runs, so a stage change started by the action begins
        // with the dialog already gone.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.DialogPanel);
        if (openType == "reg")
        {
            // The phone number in msg is sent with a null callback, so no response is handled
            // here.
            NetworkUpdater.Instance.HttpReqGetRegCode(null, msg);
        }
        if (openType == "bind")
        {
            NetworkUpdater.Instance.HttpReqGetBindCode(null, msg);
        }
        if (openType == "forget")
        {
            NetworkUpdater.Instance.HttpReqGetForgetCode(null, msg);
        }
        if (openType == "quitBattle")
        {
            Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
        }
       
        // Runs for every type, after the type-specific action.
        if (OKCallBack!=null)
        {
            OKCallBack(null);
        }
    }
   
    #endregion

}
