/// <summary>
/// 飘字提示类型
/// </summary>
public enum PopType
{
    Common,
    Warning,
    Kill,
    KillTips,
}
