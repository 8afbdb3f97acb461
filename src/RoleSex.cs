/// <summary>
/// 性别
/// </summary>
public enum RoleSex
{
    Random = 0,
    Male = 1,
    Female = 2,
}
