/// <summary>
/// 角色配置id（RoleConfig）
/// </summary>
public enum TiledmapPlayeridConfig
{
    /// <summary>
    /// Explicit ids, so member order does not matter.
    /// </summary>
    Blue = 101,
    Green = 201,
    Pink = 301,
    Red = 401,
    Yellow = 501,
    Violet = 601,
}
