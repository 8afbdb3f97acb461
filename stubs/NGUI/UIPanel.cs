// Stand-in for NGUI's UIPanel: a container of widgets with its own alpha.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField]
    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
