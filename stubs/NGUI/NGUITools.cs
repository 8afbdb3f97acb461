// Stand-in for NGUI's NGUITools: adding a copy of a prefab under a parent, activation, and the clipboard.
using UnityEngine;

public static class NGUITools
{
    static string mClipboard = "";

    /// <summary>
    /// The text clipboard (held in memory).
    /// </summary>
    public static string clipboard
    {
        get { return mClipboard; }
        set { mClipboard = value ?? ""; }
    }

    /// <summary>
    /// Instantiates the prefab under the parent: local position zero, no rotation, the prefab's
    /// scale, and the parent's layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Vector3 scale = prefab.transform.localScale;
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = scale;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }
}
