/*
 * Settings panel for a left- or right-handed battle layout and its transparency. The values live
 * in LocalDataMgr, with IsLeft as 1 or 0 and Alpha as a float. Show copies them into the toggles
 * and the slider. Each control writes its value back, updates the preview panels and fires a named
 * event ("LeftRightSetChange" or "AlphaSetChange") for other listeners.
 */
using System.Collections.Generic;
using UnityEngine;

public class OperationSettingView : UIBaseView
{
   
    UIPanel LeftBattleShow;
    UIPanel RightBattleShow;
    UIToggle LeftSp;
    UIToggle RightSp;
    UISlider alphaSlider;
    protected override void InitView()
    {
        base.InitView();

        LeftBattleShow = _opLogicBase.GetGameObject("LeftBattleShow").GetComponent<UIPanel>();
        RightBattleShow = _opLogicBase.GetGameObject("RightBattleShow").GetComponent<UIPanel>();
        LeftSp = _opLogicBase.GetGameObject("LeftSp").GetComponent<UIToggle>();
        RightSp = _opLogicBase.GetGameObject("RightSp").GetComponent<UIToggle>();
        alphaSlider = _opLogicBase.GetGameObject("alphaSlider").GetComponent<UISlider>();
    }

    public override void Show(object arg = null)
    {
        // The controls are set before base.Show attaches handlers. After a Hide, RemoveEvent has
        // nulled onChange, so restoring the slider here does not write the value back.
        LeftSp.value = LocalDataMgr.IsLeft == 1;
        RightSp.value = LocalDataMgr.IsLeft == 0;
        LeftBattleShow.alpha = LocalDataMgr.Alpha;
        RightBattleShow.alpha = LeftBattleShow.alpha;
        alphaSlider.value = LeftBattleShow.alpha;
        RefreshLeftRightUI();

        base.Show(arg);
    }

    public override void Hide(object arg = null)
    {
        base.Hide(arg);
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        UIEventListener.Get(LeftSp.gameObject).onClick = OnLeftSpClick;
        UIEventListener.Get(RightSp.gameObject).onClick = OnRightSpClick;
        alphaSlider.onChange = new List<EventDelegate>() { new EventDelegate(OnAlphaChangeCallback) };
    }

    protected override void RemoveEvent()
    {
        base.RemoveEvent();
        UIEventListener.Get(LeftSp.gameObject).onClick = null;
        UIEventListener.Get(RightSp.gameObject).onClick = null;
        alphaSlider.onChange = null;
    }
    void RefreshLeftRightUI()
    {
        // Only the preview panel for the stored side is shown; both panels share the same alpha.
        LeftBattleShow.gameObject.SetActive(LocalDataMgr.IsLeft == 1);
        RightBattleShow.gameObject.SetActive(LocalDataMgr.IsLeft == 0);
    }

    void OnLeftSpClick(GameObject go)
    {
        // Left checked stores 1 and right checked stores 0, so both toggles map onto one shared
        // flag.
        LocalDataMgr.IsLeft = LeftSp.value ? 1: 0;
        EventManager.Instance.FireEvent("LeftRightSetChange", this, null);
        RefreshLeftRightUI();
    }

    void OnRightSpClick(GameObject go)
    {
        LocalDataMgr.IsLeft = RightSp.value ? 0: 1;
        EventManager.Instance.FireEvent("LeftRightSetChange", this, null);
        RefreshLeftRightUI();
    }
    public void OnAlphaChangeCallback()
    {
        // slider的值最低为0.1
        if (alphaSlider.value < 0.1f)
        {
            // The handler is detached while the value is forced to 0.1, so the assignment does not
            // re-enter this method, and is then reattached. A drag to 0.03 ends up stored as 0.1.
            alphaSlider.onChange = null;
            alphaSlider.value = 0.1f;
            alphaSlider.onChange = new List<EventDelegate>() { new EventDelegate(OnAlphaChangeCallback) };
        }

        LocalDataMgr.Alpha = alphaSlider.value;
        LeftBattleShow.alpha = alphaSlider.value;
        RightBattleShow.alpha = alphaSlider.value;
        EventManager.Instance.FireEvent("AlphaSetChange", this, null);
    }
}
