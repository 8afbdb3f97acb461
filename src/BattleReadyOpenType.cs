using UnityEngine;

/// <summary>
/// 开局ui
/// </summary>
public class BattleReadyOpenType
{
    /// <summary>
    /// 登陆界面开启
    /// </summary>
    public static readonly uint Login;

    /// <summary>
    /// 英雄死亡界面开启
    /// </summary>
    public static readonly uint HeroDead = 1;
}
