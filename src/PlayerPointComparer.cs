/*
 * Orders players by BattlePoint from highest to lowest, so sorting with this comparer puts the top
 * scorer first and treats ties as equal.
 */
using System.Collections.Generic;


public class PlayerPointComparer : IComparer<Player>
{
    public int Compare(Player x, Player y)
    {
        if (x.DataModel.BattlePoint > y.DataModel.BattlePoint)
        {
            return -1;
        }
        else if (x.DataModel.BattlePoint == y.DataModel.BattlePoint)
        {
            return 0;
        }
        return 1;
    }
}
