// Stand-in for NGUI's UIWidget: size, colour and texture of a UI element (nothing is rendered).
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField]
    protected int mWidth = 100;
    [SerializeField]
    protected int mHeight = 100;
    [SerializeField]
    protected Color mColor = Color.white;

    protected bool mChanged = true;
    public bool fillGeometry = true;
    public UIGeometry geometry = new UIGeometry();

    Texture mTexture;
    Material mMaterial;

    public int width
    {
        get { return mWidth; }
        set
        {
            mWidth = value;
            mChanged = true;
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            mHeight = value;
            mChanged = true;
        }
    }

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    public Color color
    {
        get { return mColor; }
        set
        {
            mColor = value;
            mChanged = true;
        }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            mColor = c;
            mChanged = true;
        }
    }

    /// <summary>
    /// Nothing is drawn, so no widget has a draw call.
    /// </summary>
    public UIDrawCall drawCall
    {
        get { return null; }
    }

    public virtual Texture mainTexture
    {
        get { return mTexture; }
        set
        {
            mTexture = value;
            mChanged = true;
        }
    }

    public virtual Material material
    {
        get { return mMaterial; }
        set
        {
            mMaterial = value;
            mChanged = true;
        }
    }

    /// <summary>
    /// Takes the size of the texture when there is one with a size; otherwise keeps the size.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
        Texture tex = mainTexture;
        if (tex != null && tex.width > 0 && tex.height > 0)
        {
            width = tex.width;
            height = tex.height;
        }
    }
}
