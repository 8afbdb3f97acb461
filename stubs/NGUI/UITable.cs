// Stand-in for NGUI's UITable: lays out its active children in rows and columns sized by their widgets.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
    /// <summary>
    /// Children a row before wrapping; 0 keeps one row.
    /// </summary>
    public int columns = 0;

    public Vector2 padding = Vector2.zero;

    public bool hideInactive = true;

    protected virtual void Start()
    {
        Reposition();
    }

    /// <summary>
    /// Places the children now: each cell is as wide as the widest child of its column and as high
    /// as the highest child of its row (a child's size is its UIWidget's, 0 without one), plus
    /// padding on every side. Children sit at the top-left corner of their cell.
    /// </summary>
    public virtual void Reposition()
    {
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; i++)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf)
            {
                list.Add(t);
            }
        }

        int perRow = columns > 0 ? columns : Mathf.Max(1, list.Count);
        int rowCount = list.Count == 0 ? 0 : (list.Count + perRow - 1) / perRow;
        float[] colWidths = new float[perRow];
        float[] rowHeights = new float[rowCount];

        for (int i = 0; i < list.Count; i++)
        {
            Vector2 size = SizeOf(list[i]);
            int col = i % perRow;
            int row = i / perRow;
            colWidths[col] = Mathf.Max(colWidths[col], size.x);
            rowHeights[row] = Mathf.Max(rowHeights[row], size.y);
        }

        float y = 0f;
        for (int row = 0; row < rowCount; row++)
        {
            float x = 0f;
            for (int col = 0; col < perRow; col++)
            {
                int index = row * perRow + col;
                if (index >= list.Count)
                {
                    break;
                }
                Transform t = list[index];
                Vector3 pos = t.localPosition;
                pos.x = x + padding.x;
                pos.y = -(y + padding.y);
                t.localPosition = pos;
                x += colWidths[col] + padding.x * 2f;
            }
            y += rowHeights[row] + padding.y * 2f;
        }
    }

    static Vector2 SizeOf(Transform t)
    {
        UIWidget w = t.GetComponent<UIWidget>();
        if (w == null)
        {
            return Vector2.zero;
        }
        return new Vector2(w.width, w.height);
    }
}
