/*
 * Holds the state of a single battle as a shared singleton. Init loads the map config and its
 * minimap texture and starts the countdown. Update runs each frame to count the time down, and
 * Clear resets the flags between battles. Update fires BattleTimeLeftChange once for each whole
 * second crossed. IsOver turns true only when the rounded-up time reaches zero, and
 * PlayerDataModel reads it to stop changing scores.
 */
using UnityEngine;
using cn.sharesdk.unity3d;

/// <summary>
/// 单局战斗数据
/// </summary>
public class BattleDataModel : Singleton<BattleDataModel>
{
    #region Member
    float battleTimeLeft;  //本局游戏剩余时间
    #endregion

    #region Propty
    /// <summary>
    /// 本局游戏是否已结束
    /// </summary>
    public bool IsOver
    {
        get;
        private set;
    }
    /// <summary>
    /// 本局游戏玩家的ID
    /// </summary>
    public uint UserID
    {
        get;
        set;
    }
    /// <summary>
    /// 本局游戏中玩家淘汰的NPC数量（不包括被玩家杀死的敌人）
    /// </summary>
    public uint KillCount
    {
        get;
        set;
    }
    /// <summary>
    /// 小地图
    /// </summary>
    public Texture MiniMap
    {
        get;
        private set;
    }
    /// <summary>
    /// 地图数据
    /// </summary>
    public MapConfig MapConfig
    {
        get;
        private set;
    }
    #endregion

    #region Main Function
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="mapID">地图ID</param>
    public void Init(uint mapID)
    {
        battleTimeLeft = CommonValue.BattleTime;
        MapConfig = Singleton<MapConfigMgr>.Instance.GetMap(mapID);
        // MapConfig must be assigned first, because its MiniMap name chooses the texture loaded
        // here.
        MiniMap = Singleton<GameResMgr>.Instance.GetTextureByName(MapConfig.MiniMap, "MiniMap");
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void Update()
    {
        float fTimeLeft = battleTimeLeft - Time.deltaTime;
        // Rounding up makes the shown second change only when a boundary is crossed. Going from
        // 3.02 to 2.97 gives 3 both times, so nothing fires. Going from 2.01 to 1.96 turns 3 into
        // 2 and fires the event with 2.
        int nTimeLeft = Mathf.CeilToInt(fTimeLeft);
        if (Mathf.CeilToInt(battleTimeLeft) != nTimeLeft && !IsOver)
        {
            // Once this is true, the !IsOver test above blocks further events while the float
            // keeps dropping below zero. Only Clear sets the flag back to false.
            IsOver = (nTimeLeft == 0);
            Singleton<EventManager>.Instance.FireEvent("BattleTimeLeftChange", this, new IntResultEventArgs() { Result = nTimeLeft });
        }
        battleTimeLeft = fTimeLeft;
    }
    /// <summary>
    /// 清理本局的数据
    /// </summary>
    public void Clear()
    {
		IsOver = false;
        KillCount = 0;
        MiniMap = null;
    }
    #endregion
}
