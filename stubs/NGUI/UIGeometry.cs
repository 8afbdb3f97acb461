// Stand-in for NGUI's UIGeometry: the vertex, uv and colour lists a widget would draw.
using System.Collections.Generic;
using UnityEngine;

public class UIGeometry
{
    public List<Vector3> verts = new List<Vector3>();
    public List<Vector2> uvs = new List<Vector2>();
    public List<Color> cols = new List<Color>();

    Matrix4x4 mTransform = Matrix4x4.identity;

    /// <summary>
    /// Keeps the matrix the vertices would be drawn with; nothing is drawn.
    /// </summary>
    public void ApplyTransform(Matrix4x4 widgetToPanel)
    {
        mTransform = widgetToPanel;
    }
}
