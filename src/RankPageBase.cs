using System;
using System.Collections.Generic;
using UnityEngine;

public class RankPageBase : UIBaseItem
{
    protected List<GameObject> tabBtnList;
    protected List<UIButton> tabBtnCSList;
    private float duration;
    protected List<List<RankBaseVo>> dataList;
    protected List<float> timeList;
    protected UILabel titleLb;
    protected int pageIndex;
    protected List<string> titleList;
    public RankPageBase(GameObject go)
        : base(go)
    {
        duration = 300;
        timeList = new List<float>();
        titleList = new List<string>() { "单日数量", "本周数量", string.Empty };
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        timeList = new List<float>();
        dataList = new List<List<RankBaseVo>>();
        tabBtnList = new List<GameObject>();
        tabBtnCSList = new List<UIButton>();
        if (titleLb == null)
        {
            titleLb = GetChild("titleBox/levelBtn/Label").GetComponent<UILabel>();
        }
        for (int i = 0; i < 3; i++)
        {
            var btn = GetChild(string.Format("Grid/button ({0})",i + 1));
            tabBtnList.Add(btn);
            tabBtnCSList.Add(btn.GetComponent<UIButton>());
            timeList.Add(0);
            dataList.Add(new List<RankBaseVo>());
        }
    }
    protected override void OnDispose()
    {
        if (tabBtnList != null)
        {
            tabBtnList.Clear();
        }
        if (tabBtnCSList != null)
        {
            tabBtnCSList.Clear();
        }
        timeList.Clear();
        if (dataList != null)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                dataList[i].Clear();
            }
            dataList.Clear();
        }
        base.OnDispose();
        tabBtnList = null;
        tabBtnCSList = null;
        timeList = null;
        dataList = null;
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            addEvents();
            onShow();
        }
        else
        {
            removeEvents();
            onHide();
        }
    }

    protected virtual void addEvents()
    {
        for (int i = 0, len = tabBtnList.Count; i < len; i++)
        {
             UIEventListener.Get(tabBtnList[i]).onClick = OnTabClick;
        }
    }

    protected virtual void removeEvents()
    {
        for (int i = 0, len = tabBtnList.Count; i < len; i++)
        {
            UIEventListener.Get(tabBtnList[i]).onClick = null;
        }
    }

    private void OnTabClick(GameObject go)
    {
        ShowTabPage(tabBtnList.IndexOf(go));
    }

    protected virtual void ShowTabPage(int index)
    {
        if (index < 0 || index >= tabBtnList.Count)
        {
            index = 0;
        }
        pageIndex = index;
        if (titleLb != null)
        {
            titleLb.text =  titleList[index];
        }
        for (int i = 0, len = tabBtnCSList.Count; i < len; i++)
        {
            tabBtnCSList[i].isEnabled = i == index ? false : true;
        }
    }

    protected virtual void onShow()
    {

    }

    protected virtual void onHide()
    {

    }

    protected void UpdateTime(int index)
    {
        timeList[index] = Time.time;
    }

    protected bool IsTimeout(int index)
    {
        if (dataList[index].Count > 0)
        {
            return Time.time - timeList[index] > duration;
        }
        return true;
    }
}
