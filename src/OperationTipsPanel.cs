/*
 * A tip panel with two buttons. Close just closes it, while next step opens the change-bind panel
 * and then closes this one. Handlers are attached on ShowUI and detached on CloseUI, so clicks
 * only act while the panel is shown.
 */
using UnityEngine;
using DG.Tweening;

public class OperationTipsPanel : UIBase
{
    GameObject closeBtn;
    GameObject nextStepBtn;

    public override void Init()
    {
        base.Init();
        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        nextStepBtn = _OPLogicBase.GetGameObject("NextStepBtn");
    }

    void AddEvent()
    {
        UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(nextStepBtn, true).onClick = OnNextStepBtnClick;
    }

    void RemoveEvent()
    {
        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(nextStepBtn, true).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        // Any argument passed in is dropped; the base always receives null.
        base.ShowUI(uiName, null);
        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperationTipsPanel);
    }

    void OnNextStepBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ChangeBindPanel, null);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperationTipsPanel);
    }
}
