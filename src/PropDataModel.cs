/*
 * Describes a prop on the map grid: the player ID and cell it was created with, its config, and a
 * point value. It also has an IsFlying flag, which FlyPropDataModel sets while the prop is still
 * travelling.
 */
using UnityEngine;

public class PropDataModel
{
	public PropDataModel(int playerID, int x, int z, PropConfig cfg)
    {
        this.PlayerID = playerID;
        this.CellX = x;
        this.CellZ = z;
        this.PropCfg = cfg;
    }

    public int PlayerID
    {
        get;
        private set;
    }
    public int CellX
    {
        get;
        private set;
    }
    public int CellZ
    {
        get;
        private set;
    }

    public PropConfig PropCfg
    {
        get;
        set;
    }
    public int BattlePoint
    {
        get;
        set;
    }
    public bool IsFlying
    {
        get;
        set;
    }
}
