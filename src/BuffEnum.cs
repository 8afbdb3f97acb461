/// <summary>
/// buff 配置id（BuffConfig）
/// </summary>
public enum BuffEnum
{
    HuDun = 2001,
    Kuangbao = 2002,
    JiaoShui = 2003,
    BeDizzying = 2004,
    Invincible = 2013,
}
