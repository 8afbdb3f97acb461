/*
 * Represents a prop in flight. The base class holds the landing cell, and this class adds the cell
 * it was thrown from and marks itself as flying from the start.
 */
using UnityEngine;

public class FlyPropDataModel : PropDataModel
{
    public FlyPropDataModel(int playerID, int fromX, int fromZ, int x, int z, PropConfig cfg)
        : base(playerID, x, z, cfg)
    {
        this.FromCellX = fromX;
        this.FromCellZ = fromZ;
        this.IsFlying = true;
    }

    public int FromCellX
    {
        get;
        private set;
    }
    public int FromCellZ
    {
        get;
        private set;
    }
}
