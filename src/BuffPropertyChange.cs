/*
 * A Buff variant that pushes its ball count, ball power and speed values onto a Player fighter
 * when it begins and sets them back to zero when it ends; other fighters get only the base
 * behaviour.
 */
using UnityEngine;

public class BuffPropertyChange : Buff {

    /// <param name="cfg">Buff实体配置</param>
    public BuffPropertyChange(int playerID, int buffBallNum, int buffBallPower, float buffSpeed, BuffConfig cfg) : base(playerID, buffBallNum, buffBallPower, buffSpeed, cfg)
    {

    }

    public override void OnBegin()
    {
        if(fighter is Player)
        {
            (fighter as Player).SetBuffBallNum(buffBallNum);
            (fighter as Player).SetBuffBallPower(buffBallPower);
            (fighter as Player).SetBuffSpeed(buffSpeed);
        }
        base.OnBegin();
    }

    /// <summary>
    /// The Player setters run before base.OnEnd because the base OnEnd disposes the buff and nulls
    /// fighter.
    /// </summary>
    public override void OnEnd()
    {
        if(fighter is Player)
        {
            (fighter as Player).SetBuffBallNum(0);
            (fighter as Player).SetBuffBallPower(0);
            (fighter as Player).SetBuffSpeed(0f);
        }
        base.OnEnd();
    }
}
