// Stand-in for ShareSDK for Unity (cn.sharesdk.unity3d): the share platforms the game names.
namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        SinaWeibo = 1,
        WeChat = 22,
        WeChatMoments = 23,
    }
}
