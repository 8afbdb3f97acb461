// Stand-in for NGUI's UIInput: a text field holding a value, with onChange on edits and onSubmit on Submit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    /// <summary>
    /// The input whose onChange or onSubmit is running.
    /// </summary>
    public static UIInput current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    [SerializeField]
    UILabel mLabel;
    [SerializeField]
    string mValue = "";
    [SerializeField]
    string mDefaultText;

    bool mAwake;

    /// <summary>
    /// The label that shows the value (or the default text while the value is empty). When not
    /// set, the first UILabel at or below the input is used.
    /// </summary>
    public UILabel label
    {
        get
        {
            if (mLabel == null)
            {
                mLabel = gameObject.GetComponentInChildren<UILabel>();
            }
            return mLabel;
        }
        set
        {
            mLabel = value;
            if (mAwake)
            {
                UpdateLabel();
            }
        }
    }

    /// <summary>
    /// The text. A change runs onChange with current set.
    /// </summary>
    public string value
    {
        get { return mValue; }
        set
        {
            string text = value ?? "";
            if (text == mValue)
            {
                return;
            }
            if (mAwake)
            {
                CaptureDefaultText();
            }
            mValue = text;
            if (mAwake)
            {
                UpdateLabel();
            }
            UIInput previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = previous;
            }
        }
    }

    /// <summary>
    /// The text shown while the value is empty; at first the text the label had.
    /// </summary>
    public string defaultText
    {
        get
        {
            CaptureDefaultText();
            return mDefaultText ?? "";
        }
        set
        {
            mDefaultText = value ?? "";
            if (mAwake)
            {
                UpdateLabel();
            }
        }
    }

    /// <summary>
    /// Whether the input is UICamera's selected object; setting it selects or deselects the input.
    /// </summary>
    public bool isSelected
    {
        get { return UICamera.selectedObject == gameObject; }
        set
        {
            if (value)
            {
                UICamera.selectedObject = gameObject;
            }
            else if (UICamera.selectedObject == gameObject)
            {
                UICamera.selectedObject = null;
            }
        }
    }

    /// <summary>
    /// Submits the current value: runs onSubmit with current set.
    /// </summary>
    public void Submit()
    {
        UIInput previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onSubmit);
        }
        finally
        {
            current = previous;
        }
    }

    protected virtual void Awake()
    {
        mAwake = true;
        CaptureDefaultText();
        UpdateLabel();
    }

    void CaptureDefaultText()
    {
        if (mDefaultText == null)
        {
            UILabel lbl = label;
            if (lbl != null)
            {
                mDefaultText = string.IsNullOrEmpty(mValue) ? lbl.text : "";
            }
        }
    }

    void UpdateLabel()
    {
        UILabel lbl = label;
        if (lbl != null)
        {
            lbl.text = string.IsNullOrEmpty(mValue) ? (mDefaultText ?? "") : mValue;
        }
    }
}
