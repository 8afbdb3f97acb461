/*
 * Drives a grid from a data list. On first configuration every existing child is wrapped as a T,
 * and the first child becomes the template that is cloned when the data outgrows them. SetDataList
 * reuses, clones, fills and then hides or disposes items, and repositions the UIGrid when one is
 * present.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGridItemList<T> : UIBaseItem where T : UIBaseItem,new()
{
	public UIGrid uiGrid{get;protected set;}
    public int Count { get {return itemList.Count;}}
    private List<T> itemList;
    private int idefault;
    protected T sourceItem;
	public bool autoRemoveMore = true;

	public UIGridItemList(GameObject sourceObj):base(sourceObj)
	{
	}

	protected override void OnConfig()
    {

        base.OnConfig();
        Transform tran=gameObject.transform;
        uiGrid=gameObject.GetComponent<UIGrid>();
        // idefault counts the children present at configuration. SetDataList only hides these and
        // never disposes them.
        idefault = tran.childCount;
        itemList = new List<T>();
         for (int i = 0; i < idefault;i++){
             T item = new T();


             item.gameObject = tran.GetChild(i).gameObject;
             itemList.Add(item);
             if (sourceItem  == null){
                 sourceItem = item;
             }
         }
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        sourceItem = null;
    }
    /// <summary>
    /// Relies on OnConfig having run, which needs the wrapped object to be active. Growing past the
    /// wrapped children needs at least one child to serve as the template.
    /// </summary>
    public void SetDataList<V>(List<V> dataList)
    {
        int icount = 0;
        if (dataList != null)
        {
            icount = dataList.Count;
            for (int i = 0; i < icount; i++)
            {
                T item;
                if (i < itemList.Count)
                {
                    item = itemList[i];
                }
                else
                {
                    item = sourceItem.Clone<T>();
                    itemList.Add(item);
                }
                if (!item.isActived)
                {
                    item.SetActive(true);
                }
                item.SetData(dataList[i]);
            }
         }
        // With 3 original children, 5 entries add 2 clones. A later list of 1 entry then disposes
        // indices 4 and 3 and hides indices 2 and 1. A null list counts as empty.
        for (int i = itemList.Count - 1; i >= icount; i--)
        {
            if (i >= idefault && autoRemoveMore)
            {
                T item = itemList[i];
                itemList.RemoveAt(i);
                item.Dispose();
            }
            else
            {
                itemList[i].SetActive(false);
            }
        }
		if(uiGrid!=null){
			uiGrid.Reposition();
		}
    }
    public void SetDataList(List<object> dataList)
    {
        this.SetDataList<object>(dataList);
    }
    public T GetItemAt(int index)
    {
        if (index >= 0 && index < itemList.Count)
        {
            return itemList[index];
        }
        return null;
    }
    public void UpdateDataAt(int index, object data)
    {
        T item = GetItemAt(index);
        if (item != null)
        {
            item.SetData(data);
        }
    }
    public void Refresh()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].Refresh();
        }
    }
}
