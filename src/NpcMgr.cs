/*
 * Tracks the fixed map NPCs built from a map grid and brings destroyed ones back to life over
 * time. CreateFixedNpc builds one unit per non-empty cell into FixedNpcs and also lists
 * destroyable units in CanDestroyFixedNpcs. DestroyNpc records a unit in DeadFixedNpcs. Every 90
 * frames, Update revives at most one dead unit, but only once more than half of the destroyable
 * units are dead. Clear disposes the units in FixedNpcs and empties all lists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 占地npc类
/// </summary>
public class NpcMgr : Singleton<NpcMgr>
{
    //正常npc,固定的npc，在销毁的时候需要重置为可用，其他变为不可用
    public List<FixedNpc> FixedNpcs { get; private set; }

    /// <summary>
    /// Each destroyed unit appears here once; Update removes a unit when it revives it.
    /// </summary>
    public List<FixedNpc> DeadFixedNpcs { get; private set; }

    public List<FixedNpc> CanDestroyFixedNpcs { get; private set; }

    /// <summary>
    /// Set true the first time the dead count passes the threshold, and stays true until Clear,
    /// even if the count drops again.
    /// </summary>
    public bool ReLifeWorking { get; private set; }

    public NpcMgr()
    {
        FixedNpcs = new List<FixedNpc>();
        DeadFixedNpcs = new List<FixedNpc>();
        CanDestroyFixedNpcs = new List<FixedNpc>();
    }


    /// <summary>
    /// 创建固定npc
    /// </summary>
    /// <param name="value"></param>
    public void CreateFixedNpc(MapGridData value)
    {
        int listCounter = value.m_gridCellList.Count;
        for (int i = 0; i < listCounter; ++i)
        {
            MapCellData cellData = value.m_gridCellList[i];
            // Cells of type None get no unit.
            if (cellData.m_cellType != MapCellData.MapCellType.None)
            {
                FixedNpcDataModel dataModel = new FixedNpcDataModel();
                dataModel.InitData(cellData.m_cellType, cellData.m_cellX, cellData.m_cellZ);
                FixedNpc fixedNpc = Singleton<UnitFactory>.Instance.CreateUnit<FixedNpc, FixedNpcDataModel>(UnitType.FixedNpc, dataModel);
                FixedNpcs.Add(fixedNpc);
                if (cellData.m_cellType == MapCellData.MapCellType.CanDestroy)
                {
                    CanDestroyFixedNpcs.Add(fixedNpc);
                }
            }
        }
    }

    /// <summary>
    /// 销毁npc
    /// </summary>
    /// <param name="fixedNpc"></param>
    public void DestroyNpc(FixedNpc fixedNpc)
    {
        // The Contains check keeps a unit from being listed twice if it is destroyed again before
        // reviving.
        if (!DeadFixedNpcs.Contains(fixedNpc))
        {
            DeadFixedNpcs.Add(fixedNpc);
        }
    }

    public void Clear()
    {
        for (int i = 0; i < FixedNpcs.Count; ++i)
        {
            // Only the units in FixedNpcs are disposed; the other two lists are just emptied.
            FixedNpcs[i].Dispose();
        }
        FixedNpcs.Clear();
        DeadFixedNpcs.Clear();
        CanDestroyFixedNpcs.Clear();
        ReLifeWorking = false;
    }

    public void Update()
    {
        // The revival check runs once every 90 frames rather than every frame.
        if (Time.frameCount % 90 == 0)
        {
            // Uses integer division: with 7 destroyable units, 7/2 = 3, so revival starts once 4
            // are dead.
            if (DeadFixedNpcs.Count > CanDestroyFixedNpcs.Count / 2)
            {
                ReLifeWorking = true;
                for (int i = 0; i < DeadFixedNpcs.Count; i++)
                {
                    // A unit qualifies when it is still not alive and at least 10 seconds of game
                    // time have passed since DataModel.DeadTime.
                    if (!DeadFixedNpcs[i].m_blIsAlive && (Time.time - DeadFixedNpcs[i].DataModel.DeadTime) >= 10f)
                    {
                        bool blNPCCanReLife = true;
                        for (int j = 0; j < Singleton<PlayerMgr>.Instance.OtherPlayers.Count; ++j)
                        {
                            // Revival is blocked by a player on the same cell within 1 unit on the
                            // x-z plane. In the two loops below, it is also blocked by any prop or
                            // bomb on the same cell.
                            if (DeadFixedNpcs[i].DataModel.CellX == Singleton<PlayerMgr>.Instance.OtherPlayers[j].DataModel.CellX
                                && DeadFixedNpcs[i].DataModel.CellZ == Singleton<PlayerMgr>.Instance.OtherPlayers[j].DataModel.CellZ)
                            {
                                if (Vector2.Distance(
                                    new Vector2(Singleton<PlayerMgr>.Instance.OtherPlayers[j].position.x, Singleton<PlayerMgr>.Instance.OtherPlayers[j].position.z),
                                    new Vector2(DeadFixedNpcs[i].position.x, DeadFixedNpcs[i].position.z)) < 1f)
                                {
                                    blNPCCanReLife = false;
                                    break;
                                }
                            }
                        }
                        for (int j = 0; j < Singleton<SceneMgr>.Instance.Props.Count; ++j)
                        {
                            if (DeadFixedNpcs[i].DataModel.CellX == Singleton<SceneMgr>.Instance.Props[j].DataModel.CellX
                                && DeadFixedNpcs[i].DataModel.CellZ == Singleton<SceneMgr>.Instance.Props[j].DataModel.CellZ)
                            {
                                blNPCCanReLife = false;
                                break;
                            }
                        }
                        for (int j = 0; j < Singleton<BombMgr>.Instance.Bombs.Count; ++j)
                        {
                            if (DeadFixedNpcs[i].DataModel.CellX == Singleton<BombMgr>.Instance.Bombs[j].DataModel.CellX
                                && DeadFixedNpcs[i].DataModel.CellZ == Singleton<BombMgr>.Instance.Bombs[j].DataModel.CellZ)
                            {
                                blNPCCanReLife = false;
                                break;
                            }
                        }
                        if (blNPCCanReLife)
                        {
                            // After reviving, the unit is removed and the loop exits, so at most
                            // one unit revives per check and the loop never steps past the removed
                            // element.
                            DeadFixedNpcs[i].ReLife();
                            DeadFixedNpcs.Remove(DeadFixedNpcs[i]);
                            break;
                        }
                    }
                }
            }
        }
    }
}
