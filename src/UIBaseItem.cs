/*
 * Wraps a GameObject with a lazy lifecycle. OnConfig runs once, the first time the wrapper is
 * active with an object; OnActive follows each activation change after that; OnDispose runs when a
 * configured object is released. Subclasses override these hooks and SetData. The static helpers
 * find a child, walk to the parent, or duplicate an object in place.
 */
using System;
using UnityEngine;

public class UIBaseItem : IDisposable
{
    protected static bool isDebug = false;
 
    private UnityEngine.GameObject m_gameobj;
    private bool mIsInited;
    private bool mIsDisposed;
    private bool mIsActived;
    private object m_data;

    public UIBaseItem()
    {

    }
    public UIBaseItem(UnityEngine.GameObject gameobj)
    {
        gameObject = gameobj;

    }
    public static GameObject GetParent(GameObject gameObject)
    {
        if (gameObject == null) return null;
        Transform parent = gameObject.transform.parent;
        if (parent == null) return null;
        return parent.gameObject;
    }
	public static GameObject FindChild(GameObject gameObject, string namePath)
	{
		if (gameObject == null) return null;
		Transform tran = gameObject.transform.Find(namePath);
		if (tran == null) return null;
		return tran.gameObject;
	}

    public static GameObject CloneChild(GameObject child)
    {
        if (child == null) return null;
        Transform parentTransform = child.transform.parent;
        GameObject go = GameObject.Instantiate<GameObject>(child);
        // Instantiate places the copy at the root. After reparenting, the local scale, rotation
        // and position are copied so the copy sits where the source does.
        go.transform.parent = parentTransform;
        go.transform.localScale = child.transform.localScale;
        go.transform.localRotation = child.transform.localRotation;
        go.transform.localPosition = child.transform.localPosition;
        return go;
    }
    
    public GameObject parent { get { return GetParent(gameObject); } }
    public UnityEngine.GameObject gameObject
    {
        get { return m_gameobj; }
        set
        {
            // Remembers whether the outgoing object was configured, because the assignment resets
            // mIsInited. Assigning a new object means OnConfig runs again for it.
            bool tmpInit = m_gameobj != null && mIsInited;
            this.m_gameobj = value;
            mIsInited = false;
            if (m_gameobj == null)
            {
                mIsDisposed = true;
                if (tmpInit)
                {
                    OnDispose();
                }
            }
            else
            {
                mIsDisposed = false;
                // The wrapper's own flag starts from the object's current state, so an inactive
                // object stays unconfigured until SetActive(true).
                mIsActived = this.m_gameobj.activeSelf;
                if (ConfigView())
                {
                    OnActive(isActived);
                }
            }
        }
    }

    public bool isActived
    {
        get {
            if (gameObject == null)
            {
                return false;
            }
            return gameObject.activeSelf && mIsActived;
        }
        set { this.SetActive(value); }
    }
    public object data 
    {
        get { return m_data; }
        set { this.SetData(value); }
    }
    public void SetActive(bool value)
    {
        mIsActived = value;
        if (gameObject != null)
        {
            if (gameObject.activeSelf != value)
            {
                gameObject.SetActive(value);
            }
            // Deactivating an item that was never configured calls no hook, because ConfigView
            // only configures when the item is active.
            if (ConfigView())
            {
                OnActive(value);
            }
        }
    }
    public GameObject GetChild(string namePath)
    {
        return FindChild(gameObject, namePath);
    }
    public GameObject GetChild(GameObject gameObject, string namePath)
    {
        return FindChild(gameObject, namePath);
    }
    bool ConfigView()
    {
        if (isDebug)
        {
            Debug.Log(this + ">>>>" + isActived + "+++" + mIsInited);
        }
       // OnConfig runs at most once per assigned object; the return value tells callers whether
       // hooks may fire.
       if (isActived && !mIsInited)
        {
            mIsInited = true;
            OnConfig();
        }
       return mIsInited;
    }
    protected virtual void OnConfig(){}
    public void Refresh()
    {
        this.SetData(data);
    }
    public virtual void SetData(object data) {this.m_data = data;}
    protected virtual void OnActive(bool value) { }
    /// <summary>
    /// Overrides must call this base so that mIsDisposed is set.
    /// </summary>
    protected virtual void OnDispose() {
        mIsDisposed = true;
    }
    public virtual void Dispose()
    {
        // Skips OnDispose if the gameObject setter already ran it when null was assigned.
        if (!mIsDisposed && mIsInited)
        {
            OnDispose();
        }
        mIsInited = false;
        if (gameObject != null)
        {
            // Detaching first removes the object from its parent's children right away, since
            // Destroy only takes effect at the end of the frame.
            gameObject.transform.parent = null;
            UnityEngine.GameObject.Destroy(gameObject);
        }
        m_gameobj = null;
        mIsDisposed = true;
    }
    

    public UIBaseItem Clone()
    {
        Type type = this.GetType();
        // Creates the runtime subclass by its name, so each subclass cloned this way needs a
        // public parameterless constructor.
        UIBaseItem item = (UIBaseItem)type.Assembly.CreateInstance(type.FullName);
        if (gameObject != null)
        {
            GameObject go = UIBaseItem.CloneChild(gameObject);
            item.gameObject = go;
        }
        return item;
    }
    public T Clone<T>() where T : UIBaseItem, new()
    {
        return (T)Clone();
    }
}
