// Stand-in for NGUI's UIButton: runs its onClick list on a click, enabled through the object's collider, and shows its state sprite.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField]
    string mNormalSprite;
    [SerializeField]
    string mPressedSprite;
    [SerializeField]
    string mDisabledSprite;

    bool mPressed;
    bool mEnabledWithoutCollider = true;

    public string normalSprite
    {
        get
        {
            CaptureNormalSprite();
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            ApplyStateSprite();
        }
    }

    public string pressedSprite
    {
        get { return mPressedSprite; }
        set
        {
            mPressedSprite = value;
            ApplyStateSprite();
        }
    }

    public string disabledSprite
    {
        get { return mDisabledSprite; }
        set
        {
            mDisabledSprite = value;
            ApplyStateSprite();
        }
    }

    /// <summary>
    /// As in NGUI, a button is enabled when it is enabled itself and its collider is enabled;
    /// setting it switches the collider.
    /// </summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider col = GetComponent<Collider>();
            if (col == null)
            {
                return mEnabledWithoutCollider;
            }
            return col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
            }
            else
            {
                mEnabledWithoutCollider = value;
            }
            if (!value)
            {
                mPressed = false;
            }
            ApplyStateSprite();
        }
    }

    protected virtual void Awake()
    {
        CaptureNormalSprite();
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled)
        {
            return;
        }
        mPressed = isPressed;
        ApplyStateSprite();
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled)
        {
            return;
        }
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }

    /// <summary>
    /// The sprite shown before any state sprite was applied is the normal one.
    /// </summary>
    void CaptureNormalSprite()
    {
        if (mNormalSprite == null)
        {
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                mNormalSprite = sprite.spriteName;
            }
        }
    }

    void ApplyStateSprite()
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite == null)
        {
            return;
        }
        CaptureNormalSprite();
        string name;
        if (!isEnabled)
        {
            name = mDisabledSprite;
        }
        else if (mPressed)
        {
            name = mPressedSprite;
        }
        else
        {
            name = mNormalSprite;
        }
        if (string.IsNullOrEmpty(name))
        {
            name = mNormalSprite;
        }
        if (!string.IsNullOrEmpty(name))
        {
            sprite.spriteName = name;
        }
    }
}
