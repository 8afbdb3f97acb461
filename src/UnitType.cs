/// <summary>
/// 场景单位类型
/// </summary>
public enum UnitType
{
    /// <summary>
    /// Numbered from 0 in order, so inserting a member renumbers the rest.
    /// </summary>
    Player,
    Hero,
    Npc,
    FixedNpc,
    Bomb,
    Explode,
    NpcExplode,
    NpcWarning,
    Prop,
    FlyProp,
}
