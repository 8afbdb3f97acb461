// Stand-in for NGUI's UIEventListener (the project's modified copy): per-object click/press/select delegates, plus the global click hook onClickExt.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    /// <summary>
    /// Called with the object on every click of a listener got through Get(go, true) (the game
    /// hooks its click sound here).
    /// </summary>
    public static VoidDelegate onClickExt;

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;

    /// <summary>
    /// Set by Get(go, true): clicks also call onClickExt.
    /// </summary>
    public bool isClickExt;

    protected virtual void OnClick()
    {
        if (isClickExt && onClickExt != null)
        {
            onClickExt(gameObject);
        }
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    protected virtual void OnSelect(bool selected)
    {
        if (onSelect != null)
        {
            onSelect(gameObject, selected);
        }
    }

    /// <summary>
    /// The object's listener, added when it has none.
    /// </summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    /// <summary>
    /// As Get(go); with isClickExt true the listener's clicks also call onClickExt (the mark stays).
    /// </summary>
    public static UIEventListener Get(GameObject go, bool isClickExt)
    {
        UIEventListener listener = Get(go);
        if (isClickExt)
        {
            listener.isClickExt = true;
        }
        return listener;
    }
}
