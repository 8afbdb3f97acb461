/*
 * Policy text panel. Each time it is shown, the title and body text have a fixed placeholder name
 * replaced with the application's product name. The close button's handler is hooked on show and
 * unhooked on close.
 */
using UnityEngine;
using System;

public class PolicyPanel : UIBase
{
    private UILabel titleLbl;
    private UILabel desLbl;

    private GameObject closeBtn;
    //拟替换的字符串
    private string placeholderString = "炸弹人大作战";
    public PolicyPanel()
    { }

    public override void Init()
    {
        base.Init();
        titleLbl = _OPLogicBase.GetGameObject("titleLbl").GetComponent<UILabel>();
        desLbl= _OPLogicBase.GetGameObject("desLbl").GetComponent<UILabel>();
        closeBtn = _OPLogicBase.GetGameObject("closeBtn");
    }

	private void AddEvent()
    {
        UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
    }

    private void RemoveEvent()
    {
        UIEventListener.Get(closeBtn, true).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName, null);
        // The replacement runs on every show. After the first show the placeholder is gone, so
        // later replacements leave the text unchanged.
        titleLbl.text = titleLbl.text.Replace(placeholderString,Application.productName);
        desLbl.text = desLbl.text.Replace(placeholderString, Application.productName);
        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    private void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.PolicyPanel);
    }
}
