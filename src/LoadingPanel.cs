/*
 * Drives the loading screen's progress bar from "LoadingProgressValue" events, listening only
 * while shown: ShowUI registers the handler and CloseUI removes it.
 */
using System;
using UnityEngine;

public class LoadingPanel : UIBase
{
    private UIProgressBar progressBar;

    public override void Init()
    {
        base.Init();
        progressBar = _OPLogicBase.GetGameObject("bg").GetComponent<UIProgressBar>();
    }

    private void AddEvent()
    {
        Singleton<EventManager>.Instance.AddEventListener("LoadingProgressValue", LoadingProgressValueEventHandler);
    }

    private void RemoveEvent()
    {
        Singleton<EventManager>.Instance.RemoveEventListener("LoadingProgressValue", LoadingProgressValueEventHandler);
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

    private void LoadingProgressValueEventHandler(object sender, EventArgs e)
    {
        // Other argument types are ignored. The bar runs a tenth ahead of the reported value: a
        // Result of 0.5 sets 0.6.
        if (e is FloatResultEventArgs)
        {
            progressBar.value = ((e as FloatResultEventArgs).Result) + 0.1f;
        }
    }

}
