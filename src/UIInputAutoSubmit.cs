/*
 * Wraps a UIInput to report edits. onSubmit and onChanged relay the input's own events, while
 * onFinished fires once after the field loses focus with text that differs from when it gained
 * focus. The input's events are attached only while the wrapper is active. The pass-through
 * properties need OnConfig to have found the UIInput.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIInputAutoSubmit : UIBaseItem{

    public EventDelegate.Callback onFinished;
    public EventDelegate.Callback onSubmit;
    public EventDelegate.Callback onChanged;

    /// <summary>
    /// Objects in undoList stop onFinished from firing when one of them is selected at the time the
    /// check runs.
    /// </summary>
    public List<GameObject> undoList = new List<GameObject>();
    public bool autoResize;

    string lastText;
    UIInput inputText;
    UISprite frameBg;
    public UIInputAutoSubmit(GameObject go):base(go)
    {

    }

    protected override void OnConfig()
    {
        base.OnConfig();
        inputText = gameObject.GetComponent<UIInput>();
        frameBg = gameObject.GetComponent<UISprite>();
    }

    protected override void OnDispose()
    {
        // A pending check is cancelled so that OnTimer cannot run against the cleared inputText.
        if (timerId > 0)
        {
            TimerHeap.DelTimer(timerId);
            timerId = 0;
        }
        undoList.Clear();
        base.OnDispose();
        inputText = null;
    }



    #region Inspector

    public string defaultText
    {
        get { return inputText.defaultText; }
        set { inputText.defaultText = value; }
    }
    public string value
    {
        get { return inputText.value; }
        set { inputText.value = value; }
    }

    public bool isSelected
    {
        get { return inputText.isSelected; }
        set { inputText.isSelected = value; }
    }
    public UILabel label
    {
        get { return inputText.label; }
        set { inputText.label = value; }
    }
    #endregion

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            UIEventListener.Get(inputText.gameObject).onSelect = OnSelect;

            EventDelegate.Add(inputText.onSubmit, OnSubmit);
            EventDelegate.Add(inputText.onChange, OnTextChanged);
        }
        else {
            UIEventListener.Get(inputText.gameObject).onSelect = null;

            EventDelegate.Remove(inputText.onSubmit, OnSubmit);
            EventDelegate.Remove(inputText.onChange, OnTextChanged);
        }
    }



    uint timerId;
    int interval = 100;//毫秒


    void OnSelect(GameObject go, bool isSelected)
    {
        
        if (isSelected) {
            lastText = inputText.value;
        }
        else
        {
            // A pending timer is replaced, so leaving focus twice in quick succession still leads
            // to one check.
            if (timerId > 0)
            {
                TimerHeap.DelTimer(timerId);
            }
            timerId = TimerHeap.AddTimer(0, interval, OnTimer);

        }
    }
    void OnTimer()
    {
        // The timer is removed on its first call, so each deselect leads to at most one check. The
        // check is made against whatever UICamera has selected by then.
        TimerHeap.DelTimer(timerId);
        timerId = 0;
        if (inputText.value != lastText)
        {
            // hasInList stays true unless the current selection is found in undoList.
            bool hasInList = true;
            GameObject current = UICamera.selectedObject;
            for(int i =0; i < undoList.Count;i++){
                if(undoList[i] == current){
                    hasInList = false;
                    break;
                }
            }
            if (hasInList)
            {
                if (onFinished != null)
                {
                    onFinished();
                }
            }

        }
    }
    void OnSubmit()
    {
        if (onSubmit != null)
        {
            onSubmit();
        }
    }

    void OnTextChanged()
    {
        if (autoResize)
        {
            // With autoResize, the label grows with its text, and the frame sprite, if there is
            // one, is widened to match.
            inputText.label.overflowMethod = UILabel.Overflow.ResizeFreely;
            if (frameBg != null)
            {
                frameBg.width = inputText.label.width;
            }
        }
        if (onChanged != null)
        {
            onChanged();
        }
       
    }
}
