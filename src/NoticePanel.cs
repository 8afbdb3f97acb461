/*
 * Shows the notices from NoticeConfig one at a time, tracking the current one in showIndex, which
 * persists across openings of the panel. Type 0 notices are child objects found by the name stored
 * in their url field. Other types are images downloaded from their url into the texture; the panel
 * stays hidden and the OperatingPanel spinner is shown until the download finishes. Closing a
 * notice advances showIndex and, through a timer, reopens the panel for the next one. Past the
 * last notice, it asks the server for the notify list and opens the sign panel if the entry with
 * id 6 has a positive num.
 */
using System.Collections.Generic;
using UnityEngine;

public class NoticePanel : UIBase
{
    UILabel titleLb;
    UILabel buttonLb;
    GameObject closeBtn;
    GameObject okBtn;
    GameObject qqQunBtn;

    List<GameObject> goList;
    /// <summary>
    /// Index into NoticeConfig.Get() of the notice being shown. It is only ever incremented in this
    /// class, so it carries over between openings.
    /// </summary>
    int showIndex = 0;
    UITexture texture;
    HttpLoader loader;

    uint timerId = 0;


    public override void Init()
    {
        base.Init();
        titleLb = _OPLogicBase.GetGameObject("titleLb").GetComponent<UILabel>();
        buttonLb = _OPLogicBase.GetGameObject("Label").GetComponent<UILabel>();
        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        okBtn = _OPLogicBase.GetGameObject("OKBtn");
        qqQunBtn = _OPLogicBase.GetGameObject("qqQunBtn");
        goList = new List<GameObject>();
        goList.Add(_OPLogicBase.GetGameObject("Noitce_01"));
        goList.Add(_OPLogicBase.GetGameObject("Noitce_02"));
        goList.Add(_OPLogicBase.GetGameObject("Noitce_03"));
        // The texture used for remote images sits on the first notice object.
        texture = goList[0].GetComponent<UITexture>();

        for (int i = 0; i < goList.Count; i++)
        {
            // Only the second notice object starts visible; ShowUI later sets each notice's actual
            // visibility.
            goList[i].SetActive(i == 1);
        }
    }

    void AddEvent()
    {
        UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(okBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(qqQunBtn, true).onClick = OnqqQunBtnClick;
        UIEventListener.Get(texture.gameObject, true).onClick = OnImageClick;
    }

    void RemoveEvent()
    {
        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(okBtn, true).onClick = null;
        UIEventListener.Get(qqQunBtn, true).onClick = null;
        UIEventListener.Get(texture.gameObject, true).onClick = null;
        // A pending download is cancelled on close, so OnLoaded cannot fill the panel afterwards.
        if (loader != null)
        {
            loader.Cancel(loader.urlRequest, OnLoaded);
        }
        loader = null;


    }

    void ShowRemoteNotice(NoticeConfig vo)
    {
        for (int i = 0; i < goList.Count; i++)
        {
            goList[i].SetActive(false);
        }

        if (loader != null)
        {
            loader.Cancel(loader.urlRequest, OnLoaded);
        }
        // The spinner covers the wait. OnLoaded closes it, and if the download never ends, the
        // spinner's own 10-second timeout closes it.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        loader = HttpLoader.New(false);
        loader.Request(vo.url, OnLoaded);
    }

    void OnLoaded(WWW www)
    {
        // Re-shows the panel root that ShowUI hid while the image was loading.
        _OPLogicBase.m_gameObj.SetActive(true);
        // The notice is picked by showIndex, so the field must not change between the request and
        // this callback.
        NoticeConfig vo = NoticeConfig.Get()[showIndex];
        loader = null;
        titleLb.text = vo.title;
        buttonLb.text = vo.btnLabel;
        texture.gameObject.SetActive(true);
        texture.mainTexture = www.texture;
        texture.width = vo.width;
        texture.height = vo.height;
        texture.transform.localPosition = new Vector3(vo.offsetX, vo.offsetY, 0);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName, null);
        List<NoticeConfig> items = NoticeConfig.Get();
        for (int i = 0; i < items.Count; i++)
        {
            NoticeConfig vo = items[i];
            // Only the entry at showIndex is displayed. Type 0 entries at other indices are
            // hidden, so an earlier notice does not stay visible.
            bool isShow = i == showIndex;
            if (vo.isShow)
            {
                if (isShow)
                {
                    titleLb.text = vo.title;
                    buttonLb.text = vo.btnLabel;
                }

                if (vo.type == 0)
                {
                    GameObject noticeGo = _OPLogicBase.GetGameObject(vo.url);
                    noticeGo.SetActive(isShow);
                }
                else
                {
                    if (isShow)
                    {
                        // A remote notice hides the whole panel until OnLoaded and ends the loop,
                        // so any later type 0 entries keep their previous visibility.
                        ShowRemoteNotice(vo);
                        _OPLogicBase.m_gameObj.SetActive(false);
                        break;
                    }
                }
            }
            else
            {
                if (isShow)
                {
                    // A hidden entry at showIndex moves showIndex forward, and since the loop
                    // continues, the next entry becomes current. For example, with showIndex 0 and
                    // entry 0 hidden, entry 1 is shown in the same pass.
                    showIndex++;
                }
            }
        }

        // If every remaining entry was hidden, the panel closes at once without attaching events.
        if (showIndex >= items.Count)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.NoticePanel);
            return;
        }

        qqQunBtn.SetActive(false);
        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.NoticePanel);
        // showIndex advances after the close, and the next opening of the panel continues from it.
        showIndex += 1;
        if (showIndex < NoticeConfig.Get().Count)
        {
            // Reopening is deferred through a timer instead of happening inside the close;
            // ShowNextNotice deletes the timer when it fires.
            timerId = TimerHeap.AddTimer(0, 200, ShowNextNotice);
        }
        else
        {
            NetworkUpdater.Instance.HttpReqGetNotifyList(OnNotifyResult);
        }
    }

    void OnNotifyResult(LitJson.JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            LitJson.JsonData data = json["list"];
            for (int i = 0; i < data.Count; i++)
            {
                LitJson.JsonData item = data[i];
                int activityType = int.Parse(item["id"].ToString());
                // Only the list entry with id 6 is checked; a positive num opens the sign panel.
                if (activityType == 6)
                {
                    int num = int.Parse(item["num"].ToString());
                    if (num > 0)
                    {
                        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignPanel, null);
                    }
                }
            }
        }
    }

    void OnqqQunBtnClick(GameObject go)
    {
        QQUtil.JoinGroup(null, null);
    }

    void OnImageClick(GameObject go)
    {
        // The click action comes from the notice's onClick text, and only JoinQQGroup is handled.
        NoticeConfig vo = NoticeConfig.Get()[showIndex];
        if (vo != null)
        {
            if (vo.onClick == "JoinQQGroup")
            {
                QQUtil.JoinGroup(null, null);
            }
        }
    }


    void ShowNextNotice()
    {
        if (timerId > 0)
        {
            TimerHeap.DelTimer(timerId);
        }
        // showIndex is passed as the argument, but ShowUI drops its arg and reads the field
        // instead.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.NoticePanel, showIndex);
    }
}
