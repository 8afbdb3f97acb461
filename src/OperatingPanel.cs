/*
 * A blocking wait panel. Each ShowUI restarts a single 10-second timer; if the timer fires before
 * CloseUI, a timeout warning is shown and the panel closes itself. CloseUI cancels any pending
 * timer, and a timeOutTimeID of 0 means no timer is pending.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 数据操作过程中，玩家不能操作，等待，带转圈,10秒没有操作，提示超时。
/// </summary>
public class OperatingPanel : UIBase
{
    private UIProgressBar progressBar;
    uint timeOutTimeID = 0;

    public override void Init()
    {
        base.Init();
    }

    void AddEvent()
    {
    }

    void RemoveEvent()
    {

    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName, null);
        AddEvent();
        // Showing the panel again while it is already shown replaces the old timer, so the 10
        // seconds count from the latest call.
        if (timeOutTimeID > 0)
        {
            TimerHeap.DelTimer(timeOutTimeID);
        }
        timeOutTimeID = TimerHeap.AddTimer(10000, 0, OnTimeOut);
    }

    void OnTimeOut()
    {
        TimerHeap.DelTimer(timeOutTimeID);
        timeOutTimeID = 0;
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("操作超时!请检查网络是否正常。", PopType.Warning);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
    }

    public override void CloseUI()
    {
        if (timeOutTimeID != 0)
        {
            TimerHeap.DelTimer(timeOutTimeID);
            timeOutTimeID = 0;
        }
        base.CloseUI();
        RemoveEvent();
    }
}
