/*
 * Builds the Buff object that matches a buff's configuration. Callers such as BuffMgr must still
 * assign the fighter and call OnBegin.
 */
using UnityEngine;

public class BuffFactory : Singleton<BuffFactory>
{
    /// <summary>
    /// Logs a warning and returns null when BuffConfig.Get finds no entry for buffID. BuffType 2
    /// yields BuffPropertyChange, and every other type, including unknown ones, yields the plain
    /// Buff.
    /// </summary>
    public Buff CreateBuff(int playerID, int buffID, int buffBallNum, int buffBallPower, float buffSpeed)
    {
        //取buff的配置并判空
        BuffConfig cfg = BuffConfig.Get(buffID);
        if(cfg == null)
        {
            Debug.LogWarning("[BuffFactory.CreateBuff() => buff创建失败, buff配置id:" + buffID + "]");
            return null;
        }

        Buff b = null;

        //判断Buff类型
        if(cfg.BuffType == 2)//属性变更
        {
            b = new BuffPropertyChange(playerID, buffBallNum, buffBallPower, buffSpeed, cfg);
        }
        else
        {
            b = new Buff(playerID, buffBallNum, buffBallPower, buffSpeed, cfg);
        }

        return b;
    }
}
