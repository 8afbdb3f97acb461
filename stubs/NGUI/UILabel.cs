// Stand-in for NGUI's UILabel: a widget that holds a text.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    [SerializeField]
    string mText = "";
    [SerializeField]
    int mFontSize = 20;
    [SerializeField]
    Overflow mOverflow = Overflow.ShrinkContent;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            mChanged = true;
            if (mOverflow == Overflow.ResizeFreely)
            {
                AssumeNaturalSize();
            }
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            mOverflow = value;
            if (mOverflow == Overflow.ResizeFreely)
            {
                AssumeNaturalSize();
            }
        }
    }

    /// <summary>
    /// Sizes the label to its text: half the font size a character below 128, the full size for
    /// others (CJK), one font size a line.
    /// </summary>
    public void AssumeNaturalSize()
    {
        string[] lines = mText.Split('\n');
        float widest = 0f;
        foreach (string line in lines)
        {
            float w = 0f;
            foreach (char c in line)
            {
                w += c < 128 ? mFontSize * 0.5f : mFontSize;
            }
            if (w > widest)
            {
                widest = w;
            }
        }
        width = Mathf.Max(2, Mathf.CeilToInt(widest));
        height = Mathf.Max(2, lines.Length * mFontSize);
    }
}
