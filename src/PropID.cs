/// <summary>
/// 道具技能放置的道具id（PropConfig）
/// </summary>
public enum PropID
{
    JiaoShui = 131,
    GhostTrap = 132,
}
