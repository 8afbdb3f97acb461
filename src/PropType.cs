/// <summary>
/// 道具效果类型（PropConfig.EffectType）
/// </summary>
public enum PropType
{
    /// <summary>
    /// Explicit values with a gap after 10, so member order does not matter.
    /// </summary>
    PropAddBombNum = 1,
    PropAddBallPower = 2,
    PropAddShoeSpeed = 3,
    PropAddShield = 4,
    PropAddKuangbaoItem = 5,
    PropRand = 6,
    PropAddNeedleItem = 7,
    PropAddGhostTrapItem = 8,
    PropAddKaboomItem = 9,
    ChangeScore = 10,
    SpecialBomb = 101,
    GhostTrap = 102,
}
