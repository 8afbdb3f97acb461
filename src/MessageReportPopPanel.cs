/*
 * Report dialog for a photo or a message-board entry. OnShow shows the author's name from m_data,
 * the send button submits the chosen reason through NetworkUpdater, and OnReportResult marks the
 * same data object as reported and closes the panel. m_data must be a PhotoInfoVo or a
 * MessageBoardVo; for any other type the name is left unchanged and sending does nothing.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

// 信件举报面板
public class MessageReportPopPanel : Mediator
{
    private GameObject closeBtn;
    private GameObject blockBtn;
    private GameObject sendBtn;
    private UIPopupList popList;
    private UILabel nameLb;

    public MessageReportPopPanel()
    {
    }

    public override void Init()
    {
        showMode = UIShowMode.destroy;
        blockBtn = GetChild("Block");
        closeBtn = GetChild("frame/closeBtn");
        sendBtn = GetChild("frame/sendBtn");
        nameLb = GetChild("frame/nameLb").GetComponent<UILabel>();
        popList = GetChild("frame/Popup List").GetComponent<UIPopupList>();

        // Reason entries the player picks from; the selected text (popList.value) is sent as is
        // with the report.
        popList.AddItem("涉嫌色情");
        popList.AddItem("广告欺诈");
        popList.AddItem("反动言论");
        popList.AddItem("恶意骚扰");
        popList.AddItem("就是不爽");
    }

    protected override void OnShow()
    {
        base.OnShow();

        if (m_data is PhotoInfoVo)
        {
            nameLb.text = ((PhotoInfoVo)m_data).userName;
        }else if(m_data is MessageBoardVo)
        {
            nameLb.text = ((MessageBoardVo)m_data).userName;
        }
        

        UIEventListener.Get(closeBtn, true).onClick = this.OnCloseBtnClick;
        // The Block object closes the panel just like the close button.
        UIEventListener.Get(blockBtn, true).onClick = this.OnCloseBtnClick;
        UIEventListener.Get(sendBtn, true).onClick = this.OnSendBtnClick;
    }

    protected override void OnHide()
    {
        base.OnHide();

        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(blockBtn, true).onClick = null;
        UIEventListener.Get(sendBtn, true).onClick = null;
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        closeBtn = null;
        blockBtn = null;
        sendBtn = null;
        nameLb = null;
    }

    private void OnSendBtnClick(GameObject go)
    {
        if(m_data is PhotoInfoVo)
        {
            // Photos are reported by pictureId and board messages by msgId; both requests call
            // back into OnReportResult.
            NetworkUpdater.Instance.HttpReqPictureReport(OnReportResult, ((PhotoInfoVo)m_data).pictureId, popList.value);
        }
        else if(m_data is MessageBoardVo)
        {
            NetworkUpdater.Instance.HttpReqMessageReport(OnReportResult, ((MessageBoardVo)m_data).msgId, popList.value);
        }

        
    }

    private void OnReportResult(JsonData json)
    {
        // Any result other than 1 leaves the panel open and shows nothing.
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // reportStatus is set on the object passed in as m_data, so code holding that object
            // sees it as reported after the panel closes.
            if(m_data is PhotoInfoVo)
            {
                ((PhotoInfoVo)m_data).reportStatus = 1;
            }else if(m_data is MessageBoardVo)
            {
                ((MessageBoardVo)m_data).reportStatus = 1;
            }

            Singleton<PopMessageItemMgr>.Instance.ShowMsg("举报成功！", PopType.Common);
            CloseUI();
        }
    }
}
