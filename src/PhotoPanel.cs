/*
 * Avatar picker with six toggles. ShowUI seeds the selection from LocalDataMgr.Touxiang, syncs the
 * toggle and hooks the click handlers, and CloseUI unhooks them. Each toggle click stores its id
 * from 1 to 6, syncs the toggle and reconnects to the game server. Any open connection is closed
 * first, and the change request is sent from the connect callback with the stored id.
 */
using UnityEngine;

public class PhotoPanel : UIBase
{
    private GameObject closeBtn;
    private UIToggle IconTg1;
    private UIToggle IconTg2;
    private UIToggle IconTg3;
    private UIToggle IconTg4;
    private UIToggle IconTg5;
    private UIToggle IconTg6;

    private GameObject NewPhotoBtn;
    /// <summary>
    /// Ranges over 1 to 6, matching IconTg1 to IconTg6. It is read again when the connection
    /// completes.
    /// </summary>
    private int selectIconID;

    public PhotoPanel()
    { }

    public override void Init()
    {
        base.Init();
        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        IconTg1 = _OPLogicBase.GetGameObject("Icon1").GetComponent<UIToggle>();
        IconTg2 = _OPLogicBase.GetGameObject("Icon2").GetComponent<UIToggle>();
        IconTg3 = _OPLogicBase.GetGameObject("Icon3").GetComponent<UIToggle>();
        IconTg4 = _OPLogicBase.GetGameObject("Icon4").GetComponent<UIToggle>();
        IconTg5 = _OPLogicBase.GetGameObject("Icon5").GetComponent<UIToggle>();
        IconTg6 = _OPLogicBase.GetGameObject("Icon6").GetComponent<UIToggle>();
        NewPhotoBtn = _OPLogicBase.GetGameObject("NewPhotoBtn");
    }

    private void AddEvent()
    {
        UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(IconTg1.gameObject, true).onClick = OnIconTg1Click;
        UIEventListener.Get(IconTg2.gameObject, true).onClick = OnIconTg2Click;
        UIEventListener.Get(IconTg3.gameObject, true).onClick = OnIconTg3Click;
        UIEventListener.Get(IconTg4.gameObject, true).onClick = OnIconTg4Click;
        UIEventListener.Get(IconTg5.gameObject, true).onClick = OnIconTg5Click;
        UIEventListener.Get(IconTg6.gameObject, true).onClick = OnIconTg6Click;

        UIEventListener.Get(NewPhotoBtn, true).onClick = OnNewPhotoBtnClick;
    }

    private void RemoveEvent()
    {
        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(IconTg1.gameObject, true).onClick = null;
        UIEventListener.Get(IconTg2.gameObject, true).onClick = null;
        UIEventListener.Get(IconTg3.gameObject, true).onClick = null;
        UIEventListener.Get(IconTg4.gameObject, true).onClick = null;
        UIEventListener.Get(IconTg5.gameObject, true).onClick = null;
        UIEventListener.Get(IconTg6.gameObject, true).onClick = null;

        UIEventListener.Get(NewPhotoBtn, true).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        // Any argument given is ignored; the base class receives null.
        base.ShowUI(uiName, null);

        // The selection is seeded before events are hooked, so RefreshUI's toggle update happens
        // before any click handlers are attached.
        selectIconID = LocalDataMgr.Touxiang;
        RefreshUI();
        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    private void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.PhotoPanel);
    }

    private void OnIconTg1Click(GameObject go)
    {
        selectIconID = 1;
        RefreshUI();
        ChangeTouXiang();
    }

    private void OnIconTg2Click(GameObject go)
    {
        selectIconID = 2;
        RefreshUI();
        ChangeTouXiang();
    }

    private void OnIconTg3Click(GameObject go)
    {
        selectIconID = 3;
        RefreshUI();
        ChangeTouXiang();
    }

    private void OnIconTg4Click(GameObject go)
    {
        selectIconID = 4;
        RefreshUI();
        ChangeTouXiang();
    }

    private void OnIconTg5Click(GameObject go)
    {
        selectIconID = 5;
        RefreshUI();
        ChangeTouXiang();
    }

    private void OnIconTg6Click(GameObject go)
    {
        selectIconID = 6;
        RefreshUI();
        ChangeTouXiang();
    }

    private void ChangeTouXiang()
    {
        // An open connection is closed before connecting and logging in again.
        if (NetworkUpdater.Instance.GameServerConnected)
        {
            ClientControl.Instance.close();
        }
        NetworkUpdater.Instance.ConnectAndLoginGameerver(LocalDataMgr.GameServerIP, LocalDataMgr.GameServerPort, ConnectSuccessCallBack);
    }

    private void ConnectSuccessCallBack()
    {
        // Sends the id held when the connection completes, so after quick repeated clicks the
        // latest selection is the one sent.
        NetworkUpdater.Instance.TcpReqChangeTouXiang(selectIconID);
    }

    private void RefreshUI()
    {
        // Only the matching toggle is set to true. Values outside 1 to 6, such as an unset
        // Touxiang, leave every toggle as it was.
        switch (selectIconID)
        {
            case 1:
                IconTg1.value = true;
                break;
            case 2:
                IconTg2.value = true;
                break;
            case 3:
                IconTg3.value = true;
                break;
            case 4:
                IconTg4.value = true;
                break;
            case 5:
                IconTg5.value = true;
                break;
            case 6:
                IconTg6.value = true;
                break;
            default:
                break;
        }
    }

    private void OnNewPhotoBtnClick(GameObject go)
    {
        // New-photo uploads only show a "feature not available" message.
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
    }

}
