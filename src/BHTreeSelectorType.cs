/// <summary>
/// 行为树选择节点类型
/// </summary>
public enum BHTreeSelectorType
{
    /// <summary>
    /// Numbered from 0 in order, so inserting a member renumbers the rest.
    /// </summary>
    None,
    Attack,
    Ctrl,
    Death,
    Dodge,
    GetProp,
    Help,
    Idle,
    Move,
    NavToDestination,
    Patrol,
    PokeDying,
    Skill,
}
