// Stand-in for DOTween (DG.Tweening): the Ease, PathType and PathMode enums.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InOutSine,
    }

    public enum PathType
    {
        Linear,
        CatmullRom,
    }

    public enum PathMode
    {
        Ignore,
        Full3D,
    }
}
