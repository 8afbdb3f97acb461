/*
 * Holds uint constants for battle map types: none, personal and team battles.
 */
using UnityEngine;

//地图类型，主要表明是什么类型的战斗
public class MapType
{
    //################# 战斗地图类型定义 ##########################
    public static readonly uint None_Battle = 0;

    public static readonly uint Persional_Battle = 1;             //个人战斗
    public static readonly uint Team_Battle = 2;                  //组队战斗
}
