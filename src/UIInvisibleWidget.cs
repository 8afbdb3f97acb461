/*
 * A widget that contributes a fixed quad without visible content. Awake creates a 0x0 texture and
 * fills the geometry once with four vertices, UVs and white colours. It clears fillGeometry and
 * mChanged so that the geometry is not rebuilt. The mainTexture and material properties always
 * return mTex and mMat and ignore assignments.
 */
using UnityEngine;

/// <summary>
/// 用以解决contentpanel(有模板半透明版mask)中，内容遮挡背景图异常
/// </summary>
public class UIInvisibleWidget : UIWidget
{
    Texture2D mTex;
    Material mMat;

    protected override void Awake()
    {
        base.Awake();
        mTex = new Texture2D(0, 0);
        mChanged = false;
        fillGeometry = false;
        // The four vertices lie on one line along X, so the quad covers no area.
        geometry.verts.Add(new Vector3(1, 0, 0));
        geometry.verts.Add(new Vector3(2, 0, 0));
        geometry.verts.Add(new Vector3(3, 0, 0));
        geometry.verts.Add(new Vector3(4, 0, 0));
        geometry.ApplyTransform(Matrix4x4.identity);
        geometry.uvs.Add(Vector2.zero);
        geometry.uvs.Add(Vector2.up);
        geometry.uvs.Add(Vector2.one);
        geometry.uvs.Add(Vector2.right);

        geometry.cols.Add(Color.white);
        geometry.cols.Add(Color.white);
        geometry.cols.Add(Color.white);
        geometry.cols.Add(Color.white);
    }
    public override Texture mainTexture
    {
        get
        {
            return mTex;
        }
        set
        {
        }
    }
    public override Material material
    {
        get
        {
            return mMat;
        }
        set
        {
        }
    }
}
