// Stand-in for NGUI's UIPopupList: a list of items with a selected value; Show opens a drop-down of clickable item objects.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
    /// <summary>
    /// The popup list whose onChange is running.
    /// </summary>
    public static UIPopupList current;

    public List<string> items = new List<string>();

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    string mSelectedItem;

    /// <summary>
    /// Height of one item of the drop-down, in UI units.
    /// </summary>
    public float itemHeight = 40f;

    GameObject mDropDown;
    readonly List<GameObject> mItemObjects = new List<GameObject>();

    /// <summary>
    /// The selected item. A change runs onChange with current set.
    /// </summary>
    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem != value)
            {
                Select(value);
            }
        }
    }

    /// <summary>
    /// Selects the item and runs onChange with current set, even when it is already selected.
    /// </summary>
    void Select(string item)
    {
        mSelectedItem = item;
        UIPopupList previous = current;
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

    /// <summary>
    /// At start the list announces its selection: the set item, else its first item.
    /// </summary>
    protected virtual void Start()
    {
        if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0)
        {
            mSelectedItem = items[0];
        }
        if (!string.IsNullOrEmpty(mSelectedItem))
        {
            Select(mSelectedItem);
        }
    }

    public bool isOpen
    {
        get { return mDropDown != null; }
    }

    public void AddItem(string text)
    {
        items.Add(text);
    }

    public void Clear()
    {
        items.Clear();
    }

    /// <summary>
    /// Opens the drop-down: a child object "Drop-down List" holding one object per item, named
    /// after the item, with a UILabel and a BoxCollider. Clicking one selects that item and closes
    /// the drop-down.
    /// </summary>
    public void Show()
    {
        if (mDropDown != null || items.Count == 0)
        {
            return;
        }
        mDropDown = new GameObject("Drop-down List");
        mDropDown.layer = gameObject.layer;
        Transform dropTrans = mDropDown.transform;
        dropTrans.parent = transform;
        dropTrans.localPosition = Vector3.zero;
        dropTrans.localRotation = Quaternion.identity;
        dropTrans.localScale = Vector3.one;

        mItemObjects.Clear();
        for (int i = 0; i < items.Count; i++)
        {
            GameObject itemObject = new GameObject(items[i]);
            itemObject.layer = gameObject.layer;
            Transform t = itemObject.transform;
            t.parent = dropTrans;
            t.localPosition = new Vector3(0f, -itemHeight * i, 0f);
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            UILabel label = itemObject.AddComponent<UILabel>();
            label.text = items[i];
            itemObject.AddComponent<BoxCollider>();
            UIEventListener.Get(itemObject).onClick = OnItemClick;
            mItemObjects.Add(itemObject);
        }
    }

    /// <summary>
    /// Closes the drop-down without changing the value.
    /// </summary>
    public void Close()
    {
        if (mDropDown == null)
        {
            return;
        }
        GameObject dropDown = mDropDown;
        mDropDown = null;
        mItemObjects.Clear();
        dropDown.SetActive(false);
        Destroy(dropDown);
    }

    void OnItemClick(GameObject go)
    {
        int index = mItemObjects.IndexOf(go);
        if (index < 0 || index >= items.Count)
        {
            return;
        }
        string selected = items[index];
        Close();
        Select(selected);
    }

    /// <summary>
    /// A click on the list opens the drop-down, or closes it when it is open.
    /// </summary>
    protected virtual void OnClick()
    {
        if (!enabled)
        {
            return;
        }
        if (isOpen)
        {
            Close();
        }
        else
        {
            Show();
        }
    }

    protected virtual void OnDisable()
    {
        Close();
    }
}
