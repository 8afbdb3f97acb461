using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 留言板页签：分页列出目标玩家的留言（每页追加到列表末尾，最后一行是“加载更多”），可以留言。
/// 行按 PcMessageBaseItem 的固定高度从上往下排。
/// </summary>
public class MessageBoardPage : UIBaseItem
{
    private string currUid;
    private int ipage;
    private GameObject oneItemTemplate;
    private PcMessageMoreItem moreItem;
    private List<PcMessageOneItem> itemList = new List<PcMessageOneItem>();
    private UIInput inputBox;
    private GameObject sendBtn;

    public MessageBoardPage(GameObject go)
        : base(go)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        oneItemTemplate = GetChild("Scroll View/itemList/oneItem");
        // The template stays hidden, and rows are clones of it.
        oneItemTemplate.SetActive(false);
        moreItem = new PcMessageMoreItem(GetChild("Scroll View/itemList/moreItem"));
        inputBox = GetChild("inputBox").GetComponent<UIInput>();
        sendBtn = GetChild("sendBtn");
    }

    protected override void OnDispose()
    {
        ClearItems();
        moreItem.Dispose();
        base.OnDispose();
        oneItemTemplate = null;
        moreItem = null;
        inputBox = null;
        sendBtn = null;
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            // Listeners exist only while shown, and each show reloads from page 1.
            addEvents();
            onShow();
        }
        else
        {
            removeEvents();
        }
    }

    #region Custom functions
    protected void addEvents()
    {
        UIEventListener.Get(sendBtn, true).onClick = OnSendBtnClick;
        UIEventListener.Get(moreItem.gameObject, true).onClick = OnMoreItemClick;
        Singleton<EventManager>.Instance.AddEventListener("onMessageDeleted", OnMessageDeleted);
    }

    protected void removeEvents()
    {
        UIEventListener.Get(sendBtn, true).onClick = null;
        UIEventListener.Get(moreItem.gameObject, true).onClick = null;
        Singleton<EventManager>.Instance.RemoveEventListener("onMessageDeleted", OnMessageDeleted);
    }

    protected void onShow()
    {
        // No data means the local player's own board.
        currUid = data == null ? LocalDataMgr.UID : (string)data;
        ReloadList();
    }

    private void ReloadList()
    {
        // Rows are cleared and ipage reset before the request, so the page 1 reply starts a fresh
        // list.
        ClearItems();
        moreItem.SetActive(false);
        ipage = 1;
        NetworkUpdater.Instance.HttpReqGetMessageList(OnMessageListResult, currUid, ipage);
    }

    private void ClearItems()
    {
        foreach (PcMessageOneItem item in itemList)
        {
            item.Dispose();
        }
        itemList.Clear();
    }

    /// <summary>
    /// 回复：page、total（留言总数）和本页的 list。
    /// </summary>
    private void OnMessageListResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        // Replies for a page other than ipage are dropped. For example, a page 2 reply that
        // arrives after a reload has reset ipage to 1.
        if (result == 1 && int.Parse(json["page"].ToString()) == ipage)
        {
            JsonData list = json["list"];
            for (int i = 0; i < list.Count; i++)
            {
                PcMessageOneItem item = new PcMessageOneItem(UIBaseItem.CloneChild(oneItemTemplate));
                item.SetActive(true);
                item.SetData(new MessageBoardVo(list[i]));
                itemList.Add(item);
            }
            // More remains while fewer rows are shown than the total, for example 20 shown of 45.
            bool hasMore = itemList.Count < int.Parse(json["total"].ToString());
            moreItem.SetActive(true);
            // The page number marks that more can load. Null makes a click on the more row do
            // nothing.
            moreItem.SetData(hasMore ? (object)ipage : null);
            Reposition();
        }
    }

    private void Reposition()
    {
        int y = 0;
        foreach (PcMessageOneItem item in itemList)
        {
            // Rows stack downward by height. For example, heights 100 and 80 put rows at y 0 and
            // -100, and the more row at -180.
            item.gameObject.transform.localPosition = new Vector3(0, -y, 0);
            y += item.height;
        }
        moreItem.gameObject.transform.localPosition = new Vector3(0, -y, 0);
    }

    private void OnMoreItemClick(GameObject go)
    {
        if (moreItem.data != null)
        {
            ipage++;
            NetworkUpdater.Instance.HttpReqGetMessageList(OnMessageListResult, currUid, ipage);
        }
    }

    private void OnSendBtnClick(GameObject go)
    {
        string content = inputBox.value.Trim();
        if (string.IsNullOrEmpty(content))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("留言不能为空!", PopType.Warning);
            return;
        }
        NetworkUpdater.Instance.HttpReqMessageAdd(OnMessageAddResult, currUid, content);
    }

    private void OnMessageAddResult(JsonData json)
    {
        if (int.Parse(json["result"].ToString()) == 1)
        {
            // Clears the box and reloads from page 1 so the new message shows.
            inputBox.value = "";
            ReloadList();
        }
    }

    private void OnMessageDeleted(object sender, EventArgs args)
    {
        // sender is the deleted MessageBoardVo, matched by reference. A message not in this list
        // is ignored.
        PcMessageOneItem item = itemList.Find(one => one.data == sender);
        if (item != null)
        {
            itemList.Remove(item);
            item.Dispose();
            Reposition();
        }
    }
    #endregion
}
