/// <summary>
/// 拾取道具获得的技能
/// </summary>
public enum PropSkillType
{
    GhostTrap,
    HuDun,
    JiaoShui,
    Kuangbao,
    Needle,
}
