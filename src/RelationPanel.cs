/*
 * Relation panel with four tabs (follow, fans, enemy, blacklist); each tab page builds its own
 * pager on the same pager GameObject. OnShow uses the uid from m_data or the local UID, binds the
 * buttons, hides all tip badges, gives each page its index and count callback, opens tab 0, then
 * requests relation counts and notifications. Count results write the tab button labels and each
 * page's total. Notification results show badges for ids 2 to 5 by position, and the badge of the
 * open tab is cleared at once with a read request. ShowTabPage passes m_data to every page,
 * activates only the chosen one and disables its button.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/**
 * 关谁面板
 */
public class RelationPanel : Mediator
{
    GameObject closeBtn;
    GameObject moreBtn;
    GameObject findBtn;
    GameObject menuBox;

    List<GameObject> tabBtnList;
    List<RelationPageBase> tabPageList;

    string currUid;

    List<UIButton> tabBtnCSList;
    UILabel[] btnLbList;
    GameObject[] tipList;
    UILabel[] tipLabelList;
    int tabIndex = -1;
    /// <summary>
    /// Notification ids in tab order: id 2 maps to index 0 (follow), and id 4 to index 2 (enemy).
    /// </summary>
    List<int> tipIds = new List<int>(){ 2, 3, 4, 5 };

    /// <summary>
    /// Analytics event names in tab order, sent each time ShowTabPage opens a tab.
    /// </summary>
    List<string> umengList = new List<string>() { "relation_02", "relation_03", "relation_04", "relation_05" };

    public RelationPanel()
    {

    }

    public override void Init()
    {
        closeBtn = GetChild("closeBtn");
        moreBtn = GetChild("moreBtn");
        findBtn = GetChild("findBtn");
        menuBox = GetChild("menuBox");

        tabBtnList = new List<GameObject>();
        tabBtnList.Add(GetChild("followBtn"));
        tabBtnList.Add(GetChild("fansBtn"));
        tabBtnList.Add(GetChild("enemyBtn"));
        tabBtnList.Add(GetChild("blackBtn"));

        GameObject pageCtrlGO = GetChild("frame/pageCtrlBox");
        tabPageList = new List<RelationPageBase>();
        tabPageList.Add(new RpFollowListPage(GetChild("frame/followPage"), pageCtrlGO));
        tabPageList.Add(new RpFansListPage(GetChild("frame/fansPage"), pageCtrlGO));
        tabPageList.Add(new RpEnemyListPage(GetChild("frame/enemyPage"), pageCtrlGO));
        tabPageList.Add(new RpBlackListPage(GetChild("frame/blackPage"), pageCtrlGO));

        btnLbList = new UILabel[4];
        btnLbList[0] = GetChild("followBtn/Label").GetComponent<UILabel>();
        btnLbList[1] = GetChild("fansBtn/Label").GetComponent<UILabel>();
        btnLbList[2] = GetChild("enemyBtn/Label").GetComponent<UILabel>();
        btnLbList[3] = GetChild("blackBtn/Label").GetComponent<UILabel>();

        tipList = new GameObject[4];
        tipList[0] = GetChild("followTip");
        tipList[1] = GetChild("fansTip");
        tipList[2] = GetChild("enemyTip");
        tipList[3] = GetChild("blackTip");
        

        tipLabelList = new UILabel[4];
        tipLabelList[0] = GetChild("followTip/Label").GetComponent<UILabel>();
        tipLabelList[1] = GetChild("fansTip/Label").GetComponent<UILabel>();
        tipLabelList[2] = GetChild("enemyTip/Label").GetComponent<UILabel>();
        tipLabelList[3] = GetChild("blackTip/Label").GetComponent<UILabel>();
        
        tabBtnCSList = new List<UIButton>();
        for (int i = 0; i < tabBtnList.Count; i++)
        {
            GameObject go = tabBtnList[i];
            tabBtnCSList.Add(go.GetComponent<UIButton>());
        }
    }

    protected override void OnDispose()
    {
        tabBtnList.Clear();
        for (int i = 0; i < tabPageList.Count; i++)
        {
            tabPageList[i].Dispose();
        }
        tabBtnCSList.Clear();
        base.OnDispose();

        closeBtn = null;
        moreBtn = null;
        findBtn = null;
        menuBox = null;
        tabBtnList = null;
        tabPageList = null;
        tabBtnCSList = null;
        tipLabelList = null;
        tipList = null;

    }

    protected override void OnShow()
    {
        base.OnShow();
        // With no data the panel shows the local player's relations; otherwise m_data's string
        // form is the uid.
        if (m_data == null)
        {
            currUid = LocalDataMgr.UID;
        }
        else
        {
            currUid = m_data.ToString();
        }

        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(moreBtn).onClick = OnMoreBtnClick;
        UIEventListener.Get(findBtn).onClick = OnFindBtnClick;
        for (int i = 0; i < tabBtnList.Count; i++)
        {
            UIEventListener.Get(tabBtnList[i]).onClick = OnTabClick;
        }

        for (int i = 0; i < tipList.Length; i++)
        {
            tipList[i].SetActive(false);
        }

        // pageIndex has to be set before the count request below, so that onTotalChanged updates
        // the matching button label.
        for (int i = 0; i < tabPageList.Count; i++)
        {
            tabPageList[i].pageIndex = i;
			tabPageList[i].onTotalChanged = onTotalChanged;
        }

        ShowTabPage(0); // 默认第一个tab

        // Both requests are sent after ShowTabPage, so tabIndex already points at the open tab
        // when notifications arrive.
        NetworkUpdater.Instance.HttpReqGetRelationNums(OnHttpResult, currUid);

        NetworkUpdater.Instance.HttpReqGetNotifyList(OnNotifyResult);
    }

    protected override void OnHide()
    {
        base.OnHide();
        tabIndex = -1;

        for (int i = 0; i < tabPageList.Count; i++)
        {
            tabPageList[i].SetActive(false);
        }

        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(moreBtn).onClick = null;
        UIEventListener.Get(findBtn).onClick = null;
        for (int i = 0; i < tabBtnList.Count; i++)
        {
            UIEventListener.Get(tabBtnList[i]).onClick = null;
        }
    }

    void OnMoreBtnClick(GameObject go)
    {
        menuBox.SetActive(true);
    }

    void OnFindBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("relation_01");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.FindFriendPopPanel);
    }

	void OnTabClick(GameObject go)
	{
        if (menuBox.activeSelf)
        {
            menuBox.SetActive(false);
        }
        // An object that is not in the list gives -1, which ShowTabPage turns into tab 0.
        int index = tabBtnList.IndexOf(go);
		ShowTabPage(index);
	}

    /// <summary>
    /// Only closes the menu box if it is open.
    /// </summary>
    void OnUpdateList(object go)
    {
        if (menuBox.activeSelf)
        {
            menuBox.SetActive(false);
        }
    }

    void ShowTabPage(int index)
    {
        if (index < 0 || index >= tabPageList.Count)
        {
            index = 0;
        }

        this.tabIndex = index;

        Umeng.Analytics.Event(umengList[index]);
        for (int i = 0; i < tabPageList.Count; i++)
        {
            // Every page receives the same m_data, not only the one being shown.
            tabPageList[i].SetData(this.m_data);
            tabPageList[i].SetActive(i == index);
        }
        for (int i = 0; i < tabBtnCSList.Count; i++)
        {
            // Disables only the selected tab's button, so it cannot be clicked again while open;
            // the others are re-enabled.
            tabBtnCSList[i].isEnabled = !(i == index);
        }

        // The chosen page's pager is activated after the loop over all pages has run.
        tabPageList[index].pageCtrl.SetActive(true);

        // If the opened tab shows a badge, the badge is hidden and the server is told that
        // notification id has been read.
        if (index < tipList.Length)
        {
            if(tipList[index].activeSelf)
            {
                tipList[index].SetActive(false);
                NetworkUpdater.Instance.HttpReqReadNotifyById(OnNotifyReadResult, tipIds[index]);
            }
        }
    }

    /// <summary>
    /// Builds the label templates on first use; for index 1 with totalCount 7 the fans button reads
    /// "粉丝\n7".
    /// </summary>
    void onTotalChanged(int index) 
	{
		if (labelList == null)
		{
			labelList = new List<string>();
			labelList.Add("关注\n{0}");
			labelList.Add("粉丝\n{0}");
			labelList.Add("对手\n{0}");
			labelList.Add("黑名单\n{0}");
		}
		btnLbList[index].text = string.Format(labelList[index], tabPageList[index].totalCount);
	}
	List<string> labelList;

    /// <summary>
    /// Each count is written to its button label and then passed to SetTotalNum, which fires
    /// onTotalChanged and writes the same value again through the template.
    /// </summary>
    void OnHttpResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            int index;

            index = 0;
            string value = json["follow_num"].ToString();
            btnLbList[index].text = "关注\n" + value;
            tabPageList[index].SetTotalNum(int.Parse(value));

            index = 1;
            value = json["fans_num"].ToString();
            btnLbList[index].text = "粉丝\n" + value;
            tabPageList[index].SetTotalNum(int.Parse(value));

            index = 2;
            value = json["enemy_num"].ToString();
            btnLbList[index].text = "对手\n" + value;
            tabPageList[index].SetTotalNum(int.Parse(value));

            index = 3;
            value = json["blacklist_num"].ToString();
            btnLbList[index].text = "黑名单\n" + value;
            tabPageList[index].SetTotalNum(int.Parse(value));
        }
    }

    void OnNotifyResult(JsonData json)
    {

        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            //{"err":"true","result":1,"list":[{"id":3,"num":1}]}
            JsonData list = json["list"];
            // Each entry carries an id and a count; ids other than 2 to 5 show no badge.
            for (int i = 0; i < list.Count; i++)
            {
                JsonData data = list[i];
                int id = int.Parse(data["id"].ToString());
                string num = data["num"].ToString();
                int index = tipIds.IndexOf(id);
                if (index >= 0)
                {
                    tipList[index].SetActive(true);
                    tipLabelList[index].text = num;
                }
                //当前页正向服务器发请求改变消息提醒状态
                index = tabIndex;
                if (index < tipList.Length)
                {
                    if (tipList[index].activeSelf==true)
                    {
                        tipList[index].SetActive(false);
                        NetworkUpdater.Instance.HttpReqReadNotifyById(OnNotifyReadResult, tipIds[index]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the success result is checked, and it needs no further action.
    /// </summary>
    void OnNotifyReadResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            //成功，不用处理
        }
    }
}
