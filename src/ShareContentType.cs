/// <summary>
/// 分享内容类型（ShareSDK）
/// </summary>
public enum ShareContentType
{
    Text = 1,
    Image = 2,
    Webpage = 4,
}
