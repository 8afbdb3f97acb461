/*
 * Keeps a list of GameObjects and shows one at a time. Setting selectedIndex activates the object
 * at that position and deactivates all the others, and an out-of-range index such as -1 hides them
 * all.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class EasyToggle : IDisposable 
{
    public EasyToggle(params GameObject[] objs)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            itemList.Add(objs[i]);
        }
        // _selectedIndex is still 0 here, so constructing with objects shows the first one and
        // hides the rest.
        this.SetSelectedIndex(_selectedIndex);
    }

    /// <summary>
    /// Activation is not touched here, so the added object keeps its current state until
    /// selectedIndex is next set.
    /// </summary>
    public void Add(GameObject item)
    {
        itemList.Add(item);
    }
    public void Dispose()
    {
        _selectedIndex = -1;
        itemList.Clear();
    }
	
    public int selectedIndex
    {
        get
        {
            return this._selectedIndex;
        }
        set
        {
           
            this.SetSelectedIndex(value);
        }
    }
    protected void SetSelectedIndex(int index)
    {
        this._selectedIndex = index;
        for(int i =0; i < itemList.Count;i++)
        {
            GameObject itemg = itemList[i];
            itemg.SetActive(i==index);
        }
    }
    private List<GameObject> itemList = new List<GameObject>();
    private int _selectedIndex;
}
