/*
 * Owns the local hero and the other player units, creating them through UnitFactory and ticking
 * them every frame. CurHero is also added to OtherPlayers, so GetPlayer and Update cover the hero
 * as well as the remote players. CreateHero replaces any existing hero, points the camera at the
 * new one and passes it to BattlePanel. It then plays a spawn effect at the hero's position and
 * gives the hero an invincibility buff.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家管理类
/// </summary>
public class PlayerMgr : Singleton<PlayerMgr>
{
    public PlayerMgr()
    {
        OtherPlayers = new List<Player>();
        PlayerModelMats = new Dictionary<GameObject, List<Material>>();
    }

    /// <summary>
    /// 自己
    /// </summary>
    public Hero CurHero { get; private set; }

    /// <summary>
    /// 其他玩家列表
    /// </summary>
    public List<Player> OtherPlayers { get; private set; }


    /// <summary>
    /// 玩家模型材质球变化
    /// </summary>
    public Dictionary<GameObject, List<Material>> PlayerModelMats { get; private set; }


    /// <summary>
    /// 创建当前玩家(替换已有的当前玩家)
    /// </summary>
    /// <param name="x">x坐标对应CellX</param>
    /// <param name="z">z坐标对应CellZ</param>
    /// <param name="configID">角色ID</param>
    /// <param name="bombConfigID">炸弹ID</param>
    /// <param name="bombFxConfigID">炸弹光效ID</param>
    /// <param name="roleFxConfigID">角色光效ID</param>
    public void CreateHero(int x, int z, int configID, int bombConfigID, int bombFxConfigID, int roleFxConfigID)
    {
        // The old hero is removed from OtherPlayers before it is disposed, so the list does not
        // keep the disposed unit.
        if (CurHero != null)
        {
            OtherPlayers.Remove(CurHero);
            CurHero.Dispose();
            CurHero = null;
        }
        PlayerDataModel dataModel = new PlayerDataModel(UnitType.Hero, x, z, configID, bombConfigID, bombFxConfigID, roleFxConfigID, Time.time);
        CurHero = Singleton<UnitFactory>.Instance.CreateUnit<Hero, PlayerDataModel>(UnitType.Hero, dataModel);
        // Added to OtherPlayers so that Update and GetPlayer include the hero.
        OtherPlayers.Add(CurHero);

        Singleton<CameraMgr>.Instance.SetFollower(CurHero.modelContainerTF);

        BattlePanel.Instance.SetHero(CurHero);
        // Plays the looping fx_fuhuo effect at the new hero's position, then adds the Invincible
        // buff to the hero by its ID.
        Singleton<FxManager>.Instance.Add(Singleton<PlayerMgr>.Instance.CurHero.position, "fx_fuhuo", FxType.Loop, 1f);
        Singleton<BuffMgr>.Instance.AddBuff(Singleton<PlayerMgr>.Instance.CurHero.ID, (int)BuffEnum.Invincible, 0, 0, 0f);
    }


    /// <summary>
    /// 创建其他玩家
    /// </summary>
    /// <param name="x">x坐标对应CellX</param>
    /// <param name="z">z坐标对应CellZ</param>
    /// <param name="configID">角色ID</param>
    /// <param name="bombConfigID">炸弹ID</param>
    /// <param name="bombFxConfigID">炸弹光效ID</param>
    /// <param name="roleFxConfigID">角色光效ID</param>
    public void CreatePlayer(int x, int z, int configID, int bombConfigID, int bombFxConfigID, int roleFxConfigID)
    {
        PlayerDataModel dataModel = new PlayerDataModel(UnitType.Player, x, z, configID, bombConfigID, bombFxConfigID, roleFxConfigID, Time.time);
        Player player = Singleton<UnitFactory>.Instance.CreateUnit<Player, PlayerDataModel>(UnitType.Player, dataModel);
        // Players are appended without an ID check, so if two share an ID, GetPlayer returns the
        // one added first.
        OtherPlayers.Add(player);
    }

    /// <summary>
    /// 玩家
    /// </summary>
    /// <param name="id">玩家的id</param>
    /// <returns></returns>
    public Player GetPlayer(int id)
    {
        // A linear search over all units, the hero included; returns null when no unit has the ID.
        for (int i = 0; i < OtherPlayers.Count; ++i)
        {
            if (OtherPlayers[i].ID == id)
            {
                return OtherPlayers[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 移除临时的Player（其他人复活的时候）
    /// </summary>
    /// <param name="oldPlayer">玩家</param>
    public void RemovePlayer(Player oldPlayer)
    {
        oldPlayer.Dispose();
        OtherPlayers.Remove(oldPlayer);
    }


    /// <summary>
    /// 帧函数
    /// </summary>
    public void Update()
    {
        for (int i = 0; i < OtherPlayers.Count; ++i)
        {
            OtherPlayers[i].Update();
        }

        // Runs after every player has updated this frame, so the camera sees this frame's
        // positions.
        Singleton<CameraMgr>.Instance.Update();
    }

    public void Clear()
    {
        Singleton<CameraMgr>.Instance.Clear();
        if (OtherPlayers != null && OtherPlayers.Count > 0)
        {
            for (int i = 0; i < OtherPlayers.Count; ++i)
            {
                OtherPlayers[i].Dispose();
            }
            OtherPlayers.Clear();
        }
        if (CurHero != null)
        {
            CurHero.Dispose();
            CurHero = null;
        }
    }
}
