/*
 * NGUI grid variant that can lay out children of different sizes. In useChildSize mode each child
 * takes its width and height from its UIWidget, else from its BoxCollider, else from the cell
 * size. Children are packed edge to edge with spaceWidth or spaceHeight between them, while rows
 * or columns still step by cellHeight or cellWidth. Normal mode defers to UIGrid, and dontReset
 * leaves the children where they are.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UIGridX : UIGrid 
{
    public enum ResetPositionMode
    {
        dontReset,
        useChildSize,
        normal
    }

    [HideInInspector]
    [SerializeField]
    public ResetPositionMode positionMode = ResetPositionMode.useChildSize;

    [HideInInspector]
    [SerializeField]
    public float spaceWidth = 5;

    [HideInInspector]
    [SerializeField]
    public float spaceHeight = 5;
	
	protected override void ResetPosition(List<Transform> list)
    {
        if (this.positionMode == ResetPositionMode.useChildSize)
        {
            // Clears the pending reposition flag inherited from UIGrid, because this pass does the
            // layout itself.
            mReposition = false;

            // Arrange all the elements
            int x = 0;
            int y = 0;
            float maxWidth = 0f;
            float maxHeight = 0f;
            float begPosition = 0;
            Transform myTrans = transform;
            for (int i = 0, imax = list.Count; i < imax; ++i)
            {
                Transform t = list[i];
                Vector3 pos = t.localPosition;
                Vector2 size = new Vector2(cellWidth, cellHeight);
                float depth = pos.z;

                UIWidget w = t.GetComponent<UIWidget>();
                if (w == null)
                {
                    var boxColl = t.GetComponent<BoxCollider>();
                    if (boxColl != null)
                    {
                        var boxCollSize = boxColl.size;
                        size.x = boxCollSize.x;
                        size.y = boxCollSize.y;
                    }
                }
                else
                {
                    size.x = w.width;
                    size.y = w.height;
                }

                if (arrangement == Arrangement.CellSnap)
                {
                    if (cellWidth > 0f) pos.x = Mathf.Round(pos.x / cellWidth) * cellWidth;
                    if (cellHeight > 0f) pos.y = Mathf.Round(pos.y / cellHeight) * cellHeight;
                }
                else
                {
                    // Horizontal example: with widths 100 and 60 and spaceWidth 5, the centres
                    // land at x 50 and 135 and begPosition ends at 170. Vertical mirrors this
                    // downward along y, with columns cellWidth apart.
                    pos = (arrangement == Arrangement.Horizontal) ?
                        new Vector3(begPosition + size.x * 0.5f, -cellHeight * y, depth) :
                        new Vector3(cellWidth * y, -begPosition - size.y * 0.5f, depth);
                }

                // maxWidth and maxHeight track the laid-out extent for the pivot offset below;
                // begPosition also advances in CellSnap mode.
                if (arrangement == Arrangement.Horizontal)
                {
                    begPosition += spaceWidth + size.x;
                    maxWidth = Mathf.Max(maxWidth, begPosition);
                    maxHeight = Mathf.Max(maxHeight, cellHeight * y);
                }
                else
                {
                    begPosition += spaceHeight + size.y;
                    maxWidth = Mathf.Max(maxWidth, cellWidth * y);
                    maxHeight = Mathf.Max(maxHeight, begPosition);
                }

                if (animateSmoothly && Application.isPlaying) 
                {
                    // Animated moves go through SpringPosition targets, and the pivot pass below
                    // adjusts those targets in place of the positions.
                    SpringPosition sp = SpringPosition.Begin(t.gameObject, pos, 15f);
                    sp.updateScrollView = true;
                    sp.ignoreTimeScale = true;
                }
                else
                {
                    t.localPosition = pos;
                }

                // A maxPerLine of 0 never wraps and keeps every child on one line. Otherwise a
                // full line moves on to the next row or column and packing restarts at 0.
                if (++x >= maxPerLine && maxPerLine > 0)
                {
                    x = 0;
                    ++y;
                    begPosition = 0;
                }
            }

            // Apply the origin offset
            if (pivot != UIWidget.Pivot.TopLeft)
            {
                // GetPivotOffset gives 0 to 1 per axis, so a centre pivot moves the children left
                // by half of maxWidth and up by half of maxHeight.
                Vector2 po = NGUIMath.GetPivotOffset(pivot);

                float fx, fy;

                if (arrangement == Arrangement.Horizontal)
                {
                    fx = Mathf.Lerp(0f, maxWidth, po.x);
                    fy = Mathf.Lerp(-maxHeight, 0f, po.y);
                }
                else
                {
                    fx = Mathf.Lerp(0f, maxWidth, po.x);
                    fy = Mathf.Lerp(-maxHeight, 0f, po.y);
                }

                // This pass walks every child of the transform, not only the list passed in.
                for (int i = 0; i < myTrans.childCount; ++i)
                {
                    Transform t = myTrans.GetChild(i);
                    SpringPosition sp = t.GetComponent<SpringPosition>();

                    if (sp != null)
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
        else if (this.positionMode == ResetPositionMode.normal)
        {
            base.ResetPosition(list);
        }
    }
}
