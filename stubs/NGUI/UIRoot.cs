// Stand-in for NGUI's UIRoot: the top of a UI hierarchy; enabled roots are listed in UIRoot.list.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    /// <summary>
    /// The height the UI is laid out for, in UI units.
    /// </summary>
    public int manualHeight = 720;

    public int activeHeight
    {
        get { return manualHeight; }
        set { manualHeight = value; }
    }

    protected virtual void OnEnable()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }
}
