/// <summary>
/// 排行榜子页签
/// </summary>
public enum RankSubTabType
{
    Day,
    Week,
    Total,
}
