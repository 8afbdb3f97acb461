// Stand-in for NGUI's UIGrid: lays out its active children in fixed-size cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
        CellSnap,
    }

    public Arrangement arrangement = Arrangement.Horizontal;

    /// <summary>
    /// Cells a line before wrapping to the next one; 0 keeps one line.
    /// </summary>
    public int maxPerLine = 0;

    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public bool animateSmoothly = false;

    /// <summary>
    /// Inactive children take no cell.
    /// </summary>
    public bool hideInactive = true;

    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

    /// <summary>
    /// Set when a reposition is due; cleared by a reposition (UIGridX clears it too).
    /// </summary>
    protected bool mReposition = false;

    protected virtual void Start()
    {
        Reposition();
    }

    /// <summary>
    /// Places the children now.
    /// </summary>
    public virtual void Reposition()
    {
        mReposition = false;
        ResetPosition(GetChildList());
    }

    /// <summary>
    /// The children that take a cell, in hierarchy order.
    /// </summary>
    public List<Transform> GetChildList()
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
        return list;
    }

    /// <summary>
    /// Horizontal fills rows left to right (x = cellWidth * column, y = -cellHeight * row), Vertical
    /// fills columns top to bottom, CellSnap rounds each child to the nearest cell. Then the pivot
    /// shifts the whole block.
    /// </summary>
    protected virtual void ResetPosition(List<Transform> list)
    {
        mReposition = false;

        int x = 0;
        int y = 0;
        int maxX = 0;
        int maxY = 0;

        for (int i = 0; i < list.Count; i++)
        {
            Transform t = list[i];
            Vector3 pos = t.localPosition;
            float depth = pos.z;

            if (arrangement == Arrangement.CellSnap)
            {
                if (cellWidth > 0f)
                {
                    pos.x = Mathf.Round(pos.x / cellWidth) * cellWidth;
                }
                if (cellHeight > 0f)
                {
                    pos.y = Mathf.Round(pos.y / cellHeight) * cellHeight;
                }
            }
            else if (arrangement == Arrangement.Horizontal)
            {
                pos = new Vector3(cellWidth * x, -cellHeight * y, depth);
            }
            else
            {
                pos = new Vector3(cellWidth * y, -cellHeight * x, depth);
            }

            if (animateSmoothly && Application.isPlaying)
            {
                SpringPosition sp = SpringPosition.Begin(t.gameObject, pos, 15f);
                sp.updateScrollView = true;
                sp.ignoreTimeScale = true;
            }
            else
            {
                t.localPosition = pos;
            }

            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);

            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }

        if (pivot != UIWidget.Pivot.TopLeft && arrangement != Arrangement.CellSnap)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            float fx;
            float fy;
            if (arrangement == Arrangement.Horizontal)
            {
                fx = Mathf.Lerp(0f, maxX * cellWidth, po.x);
                fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
            }
            else
            {
                fx = Mathf.Lerp(0f, maxY * cellWidth, po.x);
                fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y);
            }

            for (int i = 0; i < list.Count; i++)
            {
                Transform t = list[i];
                SpringPosition sp = t.GetComponent<SpringPosition>();
                if (sp != null && sp.enabled)
                {
                    sp.target.x -= fx;
                    sp.target.y -= fy;
                }
                else
                {
                    Vector3 pos = t.localPosition;
                    pos.x -= fx;
                    pos.y -= fy;
                    t.localPosition = pos;
                }
            }
        }
    }
}
