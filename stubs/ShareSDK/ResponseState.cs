// Stand-in for ShareSDK for Unity (cn.sharesdk.unity3d): the outcome of a share request.
namespace cn.sharesdk.unity3d
{
    public enum ResponseState
    {
        Begin = 0,
        Success = 1,
        Fail = 2,
        Cancel = 3,
    }
}
