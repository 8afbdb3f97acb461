/// <summary>
/// 消耗货币类型
/// </summary>
public enum CostType
{
    CostType_金豆 = 1,
    CostType_泡泡堂 = 2,
}
