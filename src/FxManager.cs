/*
 * Keeps every live effect node, advances the nodes each frame, and releases dead ones back to the
 * resource pool. It also spawns the kill soul effect, which flies from a dead player toward the
 * killer.
 */
using UnityEngine;
using System.Collections.Generic;

public class FxManager : Singleton<FxManager>
{
    /// <summary>
    /// The manager owns these nodes; only Update and Clear remove them, and each is disposed first.
    /// </summary>
    List<FxNode> _EffectList;
    public FxManager()
    {
        _EffectList = new List<FxNode>();
    }

    public FxNode Add(Transform parent, string effect, FxType type, float time = 0)
    {
        FxNode node = new FxNode();
        node.Set(parent, effect, type, 0, time);
        _EffectList.Add(node);
        return node;
    }

    public FxNode Add(Vector3 pos, string effect, FxType type, float time = 0)
    {
        FxNode node = new FxNode();
        node.Set(pos, effect, type, 0, time);
        _EffectList.Add(node);
        return node;
    }

    /// <summary>
    /// Same as the parent overload, except the effect object is fetched only after deleyTime
    /// seconds have passed.
    /// </summary>
    public FxNode AddDeleyShowEffect(Transform parent, string effect, FxType type, float deleyTime, float time = 0)
    {
        FxNode node = new FxNode();
        node.Set(parent, effect, type, deleyTime, time);
        _EffectList.Add(node);
        return node;
    }

    public void Update()
    {
        int i = 0;
        // The index advances only for live nodes. After RemoveAt the next node shifts into slot i,
        // so it is checked without being skipped. Dead nodes are disposed before removal so their
        // objects return to the pool.
        while (i < _EffectList.Count)
        {
            if (!_EffectList[i].IsDead)
            {
                _EffectList[i].Update();
                i++;
            }
            else
            {
                _EffectList[i].Dispose();
                _EffectList.RemoveAt(i);
            }
        }
    }

    public void Clear()
    {
        for (int i = 0; i < _EffectList.Count; i++)
        {
            _EffectList[i].Dispose();
        }
        _EffectList.Clear();
    }

    public GameObject CreateFlySoul(Player deadPlayer, Player killer)
    {
        // This is a pooled object, and a reused one may already carry a PlayerFlySoul, so the
        // component is added only when missing.
        GameObject goFlySoul = Singleton<GameResPool>.Instance.GetFxRes("fx_jisha");
        if (goFlySoul != null)
        {
            PlayerFlySoul flySoul = goFlySoul.GetComponent<PlayerFlySoul>();
            if (flySoul == null)
            {
                flySoul = goFlySoul.AddComponent<PlayerFlySoul>();
            }
            if (flySoul != null)
            {
                flySoul.m_kStartPos = deadPlayer.position;
                // Without a killer, the target fields are not written here.
                if (killer != null)
                {
                    flySoul.m_kTarPos = killer.position;
                    flySoul.m_tarFighter = killer;
                }
                flySoul.transform.position = flySoul.m_kStartPos;
                flySoul.Init();
            }
        }
        return goFlySoul;
    }
}
