/*
 * Holds the loaded map grid and converts between cell indices and world positions. The grid has
 * one world unit per cell, with cell X growing along world x and cell Z growing toward negative
 * world z from the start corner. On top of that it answers gameplay queries: whether a point is
 * inside the map, which cells around a point can be stood on, how far a blast reaches along four
 * lines, and which candidate cells or fixed NPCs a NavMesh agent can reach. Blocking is decided by
 * scanning NpcMgr, BombMgr and SceneMgr for live units on a cell. InitData must run before any
 * method that reads the grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneInterface : Singleton<SceneInterface>
{
	/// <summary>
	/// Set only by InitData. All grid conversions read m_startX, m_startZ, m_cols and m_rows from
	/// it.
	/// </summary>
	private MapGridData _gridData = null;

    public MapGridData GridData
    {
        get
        {
            return _gridData;
        }
    }

    public List<MapCellData> BornMapCellList { get; private set; }
    public List<MapCellData> GrassMapCellList { get; private set; }

    /// <summary>
    /// Rebuilds both lists from scratch. A cell that is both a born cell and Grass appears in both.
    /// </summary>
    public void InitData(MapGridData gridData)
    {
        _gridData = gridData;

        BornMapCellList = new List<MapCellData>();
        GrassMapCellList = new List<MapCellData>();
		for(int i = 0; i < _gridData.m_gridCellList.Count; i ++)
		{
            if (_gridData.m_gridCellList[i].m_born)
            {
                BornMapCellList.Add(_gridData.m_gridCellList[i]);
            }
            if(_gridData.m_gridCellList[i].m_cellType == MapCellData.MapCellType.Grass)
            {
                GrassMapCellList.Add(_gridData.m_gridCellList[i]);
            }
        }
    }

	/// <summary>
	/// 设置浮点类型，会有误差，不精确，希望要用到精确位置时，拿取到NavMesh上可到的点
	/// </summary>
    public Vector3 CellPosToVector3(int cellX,int cellZ)
    {
        // Example: with m_startX = -5 and m_startZ = 5, cell (3, 2) maps to world (-2, 0, 3). y is
        // always 0.
        int newX = _gridData.m_startX + cellX;
        int newZ = _gridData.m_startZ - cellZ;
        return new Vector3(newX ,0, newZ);
    }

    public void GetCell(Vector3 pos, ref int cellx, ref int celly)
    {
        // Adding 50 before the integer division rounds to the nearest cell. With m_startX = -5, x
        // = -2.3 gives (-230 + 50 + 500) / 100 = 3.
        cellx = (int)(pos.x * 100f + 50f - _gridData.m_startX * 100) / 100;
        // The result is clamped to 0..m_cols here and to 0..m_rows below, so points outside the
        // map still yield an index.
        cellx = Mathf.Max(0, cellx);
        cellx = Mathf.Min(cellx, _gridData.m_cols);

        // Z is inverted. With m_startZ = 5, z = 3 gives (500 + 50 - 300) / 100 = 2, matching
        // CellPosToVector3.
        celly = (int)(_gridData.m_startZ * 100 + 50 - pos.z * 100f) / 100;
        celly = Mathf.Max(0, celly);
        celly = Mathf.Min(celly, _gridData.m_rows);
    }

    public int GetMapRow()
    {
        return _gridData.m_rows;
    }

    public int GetMapCol()
    {
        return _gridData.m_cols;
    }

    /// <summary>
    /// 检查pos（单位中心点）是否在地图范围内
    /// </summary>
    public bool CheckPosInMap(Vector3 pos)
    {
        // Works in hundredths of a unit with a margin of 50, so the map extends half a cell past
        // the outer cell centres. For example, start (-5, 5) with 10 columns and 8 rows accepts x
        // from -5.5 to 4.5 and z from -2.5 to 5.5.
        int posX = (int)(pos.x * 100f);
        int posZ = (int)(pos.z * 100f);
        int startX = _gridData.m_startX * 100;
        int startZ = _gridData.m_startZ * 100;
        int endX = (_gridData.m_startX + _gridData.m_cols - 1) * 100;
        int endZ = (_gridData.m_startZ - _gridData.m_rows + 1) * 100;
        bool leftOutside = posX < startX - 50 || posX > endX + 50;
        bool topOutside = posZ > startZ + 50 || posZ < endZ - 50;
        return !leftOutside && !topOutside;
    }

    public bool CheckTimeout(float curTime)
    {
        // True once Time.time has reached curTime, so callers pass an absolute time, not a
        // duration.
        return Time.time >= curTime;
    }

    /// <summary>
    /// x and z are cell indices, while the offset is in world units. dir is sorted into eight
    /// directions by its angle to world right when dir.z is positive, and otherwise by its angle to
    /// world left.
    /// </summary>
    public Vector3 CheckPlayerPos(Vector3 pos, Vector3 dir, int x, int z, float radius)
    {
        int dirState = 0;
        if (dir.z > 0)
        {
            // Example: dir = (1, 0, 1) is 45 degrees from right, which gives state 3 and offset
            // (1, -1).
            int angle = (int)Vector3.Angle(dir, Vector3.right);
            if (angle < 30)
            {
                dirState = 5;
            }
            else if (angle >= 30 && angle < 60)
            {
                dirState = 3;
            }
            else if (angle >= 60 && angle < 120)
            {
                dirState = 2;
            }
            else if (angle >= 120 && angle < 150)
            {
                dirState = 1;
            }
            else if (angle >= 150 && angle < 180)
            {
                dirState = 4;
            }
        }
        else
        {
            // A dir.z of exactly 0 is measured here as well. Pure left is 0 degrees from left and
            // gives state 4.
            int angle = (int)Vector3.Angle(dir, Vector3.left);
            if (angle < 30)
            {
                dirState = 4;
            }
            else if (angle >= 30 && angle < 60)
            {
                dirState = 6;
            }
            else if (angle >= 60 && angle < 120)
            {
                dirState = 7;
            }
            else if (angle >= 120 && angle < 150)
            {
                dirState = 8;
            }
            else if (angle >= 150 && angle < 180)
            {
                dirState = 5;
            }
        }
        float addX = 0;
        float addZ = 0;
        // When no angle range matched, dirState stays 0 and the offset stays (0, 0).
        switch (dirState)
        {
            case 1://左上方
                addX = -1 ;
                addZ = -1 ;
                break;
            case 2://正上方
                addX = 0 ;
                addZ = -1 ;
                break;
            case 3://右上方
                addX = 1 ;
                addZ = -1 ;
                break;
            case 4://左
                addX = -1 ;
                addZ = 0 ;
                break;
            case 5://右
                addX = 1 ;
                addZ = 0 ;
                break;
            case 6://左下方
                addX = -1 ;
                addZ = 1 ;
                break;
            case 7://正下方
                addX = 0 ;
                addZ = 1 ;
                break;
            case 8://右下
                addX = 1 ;
                addZ = 1 ;
                break;
        }
        Vector3 centerPos = Singleton<SceneInterface>.Instance.CellPosToVector3(x,z);
        // The neighbouring point is tested against the map, but both branches return pos
        // unchanged.
        if (!Singleton<SceneInterface>.Instance.CheckPosInMap(new Vector3(addX, 0, addZ) + centerPos))
        {
            return pos ;
        }
        else
        {
            return pos;
        }
    }

    /// <summary>
    /// Scans the (2r+1) by (2r+1) square of whole-unit offsets around startPos, testing each offset
    /// once. Non-negative x comes first, each column running from 0 down to -r and then 1 up to r,
    /// and negative x follows the same way. With r = 1 that is nine tests. Passing cells are
    /// appended to result, which is not cleared.
    /// </summary>
    public void GetStandRange(Vector3 startPos, List<GridCell> result, uint searchRange, bool checkProp = false, bool checkRiver = true)
    {
        for (int i = 0; i <= searchRange; i++)
        {
            for (int j = 0; j <= searchRange; j++)
            {
                GridCell findCell = null;
                if (CheckStandCell(startPos, i, -j, checkProp, checkRiver, ref findCell))
                {
                    result.Add(findCell);
                }
            }
            for (int j = 1; j <= searchRange; j++)
            {
                GridCell findCell = null;
                if (CheckStandCell(startPos, i, j, checkProp, checkRiver, ref findCell))
                {
                    result.Add(findCell);
                }
            }
        }

        for (int i = 1; i <= searchRange; i++)
        {
            for (int j = 0; j <= searchRange; j++)
            {
                GridCell findCell = null;
                if (CheckStandCell(startPos, -i, -j, checkProp, checkRiver, ref findCell))
                {
                    result.Add(findCell);
                }
            }
            for (int j = 1; j <= searchRange; j++)
            {
                GridCell findCell = null;
                if (CheckStandCell(startPos, -i, j, checkProp, checkRiver, ref findCell))
                {
                    result.Add(findCell);
                }
            }
        }
    }

    public bool CheckStandCell(Vector3 startPos, int xPos, int zPos, bool checkProp, bool checkRiver, ref GridCell cell)
    {
        // Offsets are world units added to startPos before the map test, so one unit is one cell.
        if (!Singleton<SceneInterface>.Instance.CheckPosInMap(new Vector3(xPos, 0, zPos) + startPos))
        {
            return false;
        }

        int cellX = 0;
        int cellZ = 0;
        Singleton<SceneInterface>.Instance.GetCell(new Vector3(xPos, 0, zPos) + startPos, ref cellX, ref cellZ);
        // cell is set before the blocking checks, so a false result from here on still leaves it
        // filled. The byte casts keep indices intact only from 0 to 255.
        cell = new GridCell((byte)cellX, (byte)cellZ);
        for (int i = 0; i < Singleton<NpcMgr>.Instance.FixedNpcs.Count; i++)
        {
            if (Singleton<NpcMgr>.Instance.FixedNpcs[i].m_blIsAlive)
            {
                if (Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.CellX == cellX && Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.CellZ == cellZ)
                {
                    // UnDestroy, CanDestroy and StealthBlock always block, Water blocks only when
                    // checkRiver is true, and other cell types such as Grass never block.
                    if (Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.m_CellType == MapCellData.MapCellType.UnDestroy
                    || Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.m_CellType == MapCellData.MapCellType.CanDestroy
                    || Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.m_CellType == MapCellData.MapCellType.StealthBlock
                    || (checkRiver && Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.m_CellType == MapCellData.MapCellType.Water))
                    {
                        return false;
                    }
                }
            }
        }

        // Any live bomb on the cell blocks standing. Props are checked only when checkProp is set.
        for (int i = 0; i < Singleton<BombMgr>.Instance.Bombs.Count; i++)
        {
            if (Singleton<BombMgr>.Instance.Bombs[i].m_blIsAlive)
            {
                if (Singleton<BombMgr>.Instance.Bombs[i].DataModel.CellX == cellX && Singleton<BombMgr>.Instance.Bombs[i].DataModel.CellZ == cellZ)
                {
                    return false;
                }
            }
        }

        if (checkProp)
        {
            for (int i = 0; i < Singleton<SceneMgr>.Instance.Props.Count; i++)
            {
                if (Singleton<SceneMgr>.Instance.Props[i].m_blIsAlive)
                {
                    if (Singleton<SceneMgr>.Instance.Props[i].DataModel.CellX == cellX && Singleton<SceneMgr>.Instance.Props[i].DataModel.CellZ == cellZ)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Extends four arms from the centre cell, each up to radius cells. An arm stops at the first
    /// cell that is off the map or holds a live UnDestroy, CanDestroy or StealthBlock fixed NPC,
    /// and that cell is not added. For example, radius 3 with a wall two cells to the left adds one
    /// left cell. The centre is never added. Results are appended to bombCellList, which is created
    /// if null and also returned.
    /// </summary>
    public List<GridCell> GetBombRange(int radius, int cellX, int cellZ, ref List<GridCell> bombCellList)
    {
        if (bombCellList == null)
        {
            bombCellList = new List<GridCell>();
        }

        int i = 1;
        while (i <= radius)
        {
            GridCell findCell = null;
            if (!CheckBombRange(cellX, cellZ, -i, 0, out findCell))
            {
                break;
            }
            ++i;
            bombCellList.Add(findCell);
        }
        i = 1;
        while (i <= radius)
        {
            GridCell findCell = null;
            if (!CheckBombRange(cellX, cellZ, i, 0, out findCell))
            {
                break;
            }
            ++i;
            bombCellList.Add(findCell);
        }
        i = 1;
        while (i <= radius)
        {
            GridCell findCell = null;
            if (!CheckBombRange(cellX, cellZ, 0, -i, out findCell))
            {
                break;
            }
            ++i;
            bombCellList.Add(findCell);
        }
        i = 1;
        while (i <= radius)
        {
            GridCell findCell = null;
            if (!CheckBombRange(cellX, cellZ, 0, i, out findCell))
            {
                break;
            }
            ++i;
            bombCellList.Add(findCell);
        }
        return bombCellList;
    }

    bool CheckBombRange(int cellX, int cellZ, int xPos, int zPos, out GridCell cell)
    {
        // Unlike CheckStandCell, water and bombs never stop a blast. cellX and cellZ here are cell
        // indices, converted to a world centre first.
        var tempPos = Singleton<SceneInterface>.Instance.CellPosToVector3(cellX, cellZ);
        cell = null;
        if (!Singleton<SceneInterface>.Instance.CheckPosInMap(new Vector3(xPos, 0, zPos) + tempPos))
        {
            return false;
        }

        int cellX_new = 0;
        int cellZ_new = 0;
        Singleton<SceneInterface>.Instance.GetCell(new Vector3(xPos, 0, zPos) + tempPos, ref cellX_new, ref cellZ_new);
        cell = new GridCell((byte)cellX_new, (byte)cellZ_new);
        for (int i = 0; i < Singleton<NpcMgr>.Instance.FixedNpcs.Count; i++)
        {
            if (Singleton<NpcMgr>.Instance.FixedNpcs[i].m_blIsAlive)
            {
                if (Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.CellX == cellX_new && Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.CellZ == cellZ_new)
                {
                    if (Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.m_CellType == MapCellData.MapCellType.UnDestroy
                    || Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.m_CellType == MapCellData.MapCellType.CanDestroy
                    || Singleton<NpcMgr>.Instance.FixedNpcs[i].DataModel.m_CellType == MapCellData.MapCellType.StealthBlock)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Keeps, in list order, the first count cells the agent can reach with a complete NavMesh
    /// path. Entries after the count-th reachable one are never tested and are trimmed. Example: [A
    /// unreachable, B, C] with count 1 removes A, keeps B, then trims C.
    /// </summary>
    public void GetWalkableRange(ref List<GridCell> walkableRange, UnityEngine.NavMeshAgent agent, int count = 1)
    {
        int index = 0;
        while (index < walkableRange.Count)
        {
            var vec = Singleton<SceneInterface>.Instance.CellPosToVector3(walkableRange[index].X, walkableRange[index].Z);

            var path = new UnityEngine.NavMeshPath();
            UnityEngine.NavMeshHit hit;
            // A cell fails if no NavMesh point lies within SamplePositionDistance of its centre,
            // if CalculatePath finds nothing, or if the path is not complete.
            if (!UnityEngine.NavMesh.SamplePosition(vec, out hit, CommonValue.SamplePositionDistance, UnityEngine.NavMesh.AllAreas) || !agent.CalculatePath(hit.position, path) || path.status != UnityEngine.NavMeshPathStatus.PathComplete)
            {
                walkableRange.RemoveAt(index);
            }
            else
            {
                ++index;
                if (index >= count)
                    break;
            }
        }

        while (walkableRange.Count > count)
        {
            walkableRange.RemoveAt(walkableRange.Count - 1);
        }
    }

    /// <summary>
    /// Same filtering for fixed NPCs, sampled at each unit's own position with 2.2 times the
    /// sampling distance.
    /// </summary>
    public void GetWalkableRange(ref List<FixedNpc> walkableRange, UnityEngine.NavMeshAgent agent, int count = 1)
    {
        int index = 0;
        while (index < walkableRange.Count)
        {
            var path = new UnityEngine.NavMeshPath();
            UnityEngine.NavMeshHit hit;
            if (!UnityEngine.NavMesh.SamplePosition(walkableRange[index].position, out hit, CommonValue.SamplePositionDistance * 2.2f, UnityEngine.NavMesh.AllAreas) || !agent.CalculatePath(hit.position, path) || path.status != UnityEngine.NavMeshPathStatus.PathComplete)
            {
                walkableRange.RemoveAt(index);
            }
            else
            {
                ++index;
                if (index >= count)
                    break;
            }
        }

        while (walkableRange.Count > count)
        {
            walkableRange.RemoveAt(walkableRange.Count - 1);
        }
    }
}
