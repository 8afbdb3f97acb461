/*
 * Tracks every bomb and explosion unit, creating them through UnitFactory and disposing them once
 * they stop being alive. CreateBomb refuses a second bomb on an occupied cell, and
 * GetPlayerBombCount counts a player's bombs in the list. Update advances each unit once per call
 * and removes dead ones, so a bomb whose m_blIsAlive has turned false still holds its cell and
 * counts toward its player until the next Update. Clear disposes both lists at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class BombMgr : Singleton<BombMgr>
{
    public List<Bomb> Bombs { get; private set; }
    private List<Explode> Explodes;
    public Dictionary<GameObject, Material> BombModelMat { get; private set; }

    public BombMgr()
    {
        Bombs = new List<Bomb>();
        Explodes = new List<Explode>();
        BombModelMat = new Dictionary<GameObject, Material>();
    }

    public Bomb CreateBomb(int playerID,int x, int z, int radius, bool isStealth, BombConfig bombCfg, BombFxConfig bombFxConfig)
    {
        // This is a linear scan over all bombs. It returns null for any cell that already holds
        // one, including a dead bomb that has not been removed yet.
        for (int i = 0; i < Bombs.Count; i++)
        {
            if (Bombs[i].DataModel.CellX == x && Bombs[i].DataModel.CellZ == z)
            {
                return null;
            }
        }
        BombDataModel dataModel=new BombDataModel(playerID,x,z,radius,isStealth,bombCfg,bombFxConfig);
        Bomb b = Singleton<UnitFactory>.Instance.CreateUnit<Bomb, BombDataModel>(UnitType.Bomb, dataModel);
        Bombs.Add(b);
        return b;
    }

    public int GetPlayerBombCount(int playerID)
    {
        int bombCount = 0;
        for (int i = 0; i < Bombs.Count; i++)
        {
            if (Bombs[i].DataModel.PlayerID == playerID)
            {
                bombCount++;
            }
        }
        return bombCount;
    }

    public void CreateExplode(ExplodeDataModel explodeDataModel)
    {
        Explode e = Singleton<UnitFactory>.Instance.CreateUnit<Explode, ExplodeDataModel>(UnitType.Explode, explodeDataModel);
        Explodes.Add(e);
    }

    public void Clear()
    {
        foreach (var bomb in Bombs)
        {
            bomb.Dispose();
        }
        Bombs.Clear();

        for (int i = 0; i < Explodes.Count; i++)
        {
            Explodes[i].Dispose();
        }
        Explodes.Clear();
    }

    public void Update()
    {
        int i= 0;
        // The index only advances past a live bomb. After a removal, the next bomb slides into
        // slot i and is checked on the next pass.
        while (i< Bombs.Count)
        {
            if (Bombs[i].m_blIsAlive)
            {
                Bombs[i].Update();
                i++;
            }
            else
            {
                Bombs[i].Dispose();
                Bombs.Remove(Bombs[i]);
            }
        }
        for (int j = 0; j < Explodes.Count; j++)
        {
            if (Explodes[j].m_blIsAlive)
            {
                Explodes[j].Update();
            }
            else
            {
                Explodes[j].Dispose();
                Explodes.RemoveAt(j);
                // This steps back so that the element RemoveAt shifted into slot j is not skipped.
                j--;
            }
        }
    }
}
