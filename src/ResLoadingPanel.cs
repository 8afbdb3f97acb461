/*
 * Loading panel whose label text follows "LoadResChange" events while the panel is open. ShowUI
 * subscribes after the base class has built or reactivated the panel, CloseUI unsubscribes, and
 * Init caches the child named "Label" on first show.
 */
using UnityEngine;
/// <summary>
/// 资源加载面板
/// </summary>
public class ResLoadingPanel : UIBase
{
    private UILabel tipsLbl;
    public ResLoadingPanel()
    {

    }
    public override void Init()
    {
        base.Init();
        tipsLbl = this._OPLogicBase.GetGameObject("Label").GetComponent<UILabel>();
    }
    //添加事件
    private void AddEvent()
    {
        Singleton<EventManager>.Instance.AddEventListener("LoadResChange", OnLoadResChangeEventHandler);
    }
    //移除事件
    private void RemoveEvent()
    {
        Singleton<EventManager>.Instance.RemoveEventListener("LoadResChange", OnLoadResChangeEventHandler);
    }

    public override void ShowUI(string uiName, object arg = null)
    {

        base.ShowUI(uiName);
        //添加事件
        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        //移除事件
        RemoveEvent();
    }
    private void OnLoadResChangeEventHandler(object sender, System.EventArgs e)
    {
        // Only StringResultEventArgs change the text; other argument types, or an event arriving
        // before Init has cached the label, are ignored.
        if (e is StringResultEventArgs && tipsLbl != null)
        {
            tipsLbl.text = (e as StringResultEventArgs).Result;
        }
    }

}
