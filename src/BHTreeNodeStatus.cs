/// <summary>
/// 行为树节点状态
/// </summary>
public enum BHTreeNodeStatus
{
    Start,
    Running,
    End,
    Dispose,
}
