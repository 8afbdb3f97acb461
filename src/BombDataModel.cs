/*
 * Describes one placed bomb: its owner, grid cell, blast radius and configs, plus flags that other
 * code sets while the bomb exists. The constructor starts a three-second LeftTime. It also asks
 * the scene for the cells the blast covers and stores them in BombRangeCache, with the bomb's own
 * cell appended.
 */
using System.Collections.Generic;
using UnityEngine;

public class BombDataModel
{
	public BombDataModel(int playerID, int x, int z, int radius, bool isStealth, BombConfig cfg, BombFxConfig fxCfg)
    {
        this.PlayerID = playerID;
        this.CellX = x;
        this.CellZ = z;
        this.Radius = radius;
        this.IsStealth = isStealth;
        this.Cfg = cfg;
        this.FxCfg = fxCfg;
        this.LeftTime = 3f;
        // The list is passed by ref, so the scene call can assign or fill the list object that
        // BombRangeCache then exposes.
        Singleton<SceneInterface>.Instance.GetBombRange(radius, x, z, ref bombRangeCache);
        // The byte casts keep only the low eight bits, so cell coordinates are expected to lie in
        // 0 to 255.
        bombRangeCache.Add(new GridCell((byte)x, (byte)z));
    }

    public int PlayerID
    {
        get;
        private set;
    }
    public int CellX
    {
        get;
        set;
    }
    public int CellZ
    {
        get;
        set;
    }
    public int Radius
    {
        get;
        private set;
    }
	public float LeftTime
	{
		get;
		set;
	}
    public bool IsStealth
    {
        get;
        private set;
    }
    public bool IsNavMeshObstacle
    {
        get;
        set;
    }
    public bool IsFlying
    {
        get;
        set;
    }

    private List<GridCell> bombRangeCache;
    public List<GridCell> BombRangeCache
    {
        get
        {
            return bombRangeCache;
        }
        private set
        {
            bombRangeCache = value;
        }
    }

    public BombConfig Cfg
    {
        get;
        private set;
    }
    public BombFxConfig FxCfg
    {
        get;
        private set;
    }
}
