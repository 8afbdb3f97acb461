/*
 * Runs a priority-ordered list of selectors for one fighter. Each Update asks every selector's
 * DoCheck in list order and takes the first non-null answer. A newly chosen selector gets OnBegin
 * and the same one gets Update. A switch calls OnEnd on the old selector before OnBegin on the new
 * one. Dispose disposes every selector and drops the references.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BHTreeManager : IDisposable
{
    private Fighter owner;
    private List<BHTreeSelectorBase> selectorChilds;
    private BHTreeSelectorBase currSelector;

    public BHTreeManager(Fighter fighter)
    {
        owner = fighter;
        selectorChilds = new List<BHTreeSelectorBase>();
        InitSeletor();
    }

    /// <summary>
    /// List order is priority: stop and dead first, the player-only branches in the middle, move
    /// and idle last.
    /// </summary>
    private void InitSeletor()
    {
        selectorChilds.Add(new BHTreeStopSeletor(owner));
        selectorChilds.Add(new BHTreeDeadSeletor(owner));
        if (owner.Type == UnitType.Player)
        {
            selectorChilds.Add(new BHTreeHelpSeletor(owner));
        }
        selectorChilds.Add(new BHTreeCtrlSelector(owner));
        selectorChilds.Add(new BHTreeSkillSelector(owner));
        if (owner.Type == UnitType.Player)
        {
            selectorChilds.Add(new BHTreePokeDyingSeletor(owner));			
			selectorChilds.Add (new BHTreeDodgeSeletor (owner));
			selectorChilds.Add (new BHTreeGetPropSeletor (owner));
			selectorChilds.Add (new BHTreeAttackSeletor (owner));
			selectorChilds.Add (new BHTreeDestroyBoxSeletor (owner));
            selectorChilds.Add(new BHTreePatrolSeletor(owner));
        }
        selectorChilds.Add(new BHTreeMoveSeletor(owner));
        selectorChilds.Add(new BHTreeIdleSeletor(owner));
    }

    public void Update()
    {
        if (this.selectorChilds == null || this.selectorChilds.Count == 0)
            return;
        int length = selectorChilds.Count;
        BHTreeSelectorBase nextSelector = null;

        for (int i = 0; i < length; ++i)
        {
            // Breaking here means lower-priority selectors are not checked, so their DoCheck
            // timers do not advance this frame.
            nextSelector = selectorChilds[i].DoCheck();
            if (nextSelector != null)
            {
                break;
            }
        }

        // Idle is added for every owner and always claims, so with the list built above this exit
        // is not reached.
        if (nextSelector == null)
            return;

        // On the frame a selector is first chosen it only gets OnBegin; its Update starts on the
        // next frame it wins again.
        if (currSelector == null)
        {
            currSelector = nextSelector;
            currSelector.OnBegin();
        }
        else if (currSelector == nextSelector)
        {
            currSelector.Update();
        }
        else
        {
            currSelector.OnEnd();
            currSelector = nextSelector;
            currSelector.OnBegin();
        }
    }


    public void Dispose()
    {
        currSelector = null;
        owner = null;
        if (this.selectorChilds != null)
        {
            for (int i = 0, listCount = selectorChilds.Count; i < listCount; ++i)
            {
                selectorChilds[i].Dispose();
            }
            this.selectorChilds.Clear();
            this.selectorChilds = null;
        }
    }
}
