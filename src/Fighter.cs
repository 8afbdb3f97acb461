/*
 * Base for units driven by a behaviour tree and an Animator; bhTreeMgr, bhTreeData and animator
 * are never assigned in this class. Update runs the base update and then ticks bhTreeMgr when it
 * is set. PlayAction cross-fades instantly to a state unless IsPlaying reports it as current or
 * next.
 */
using UnityEngine;


public class Fighter : UnitBase
{
    protected BHTreeManager bhTreeMgr;
    protected FighterBHTreeData bhTreeData;

    protected Animator animator;

    public Fighter(UnitType type) : base(type) { }
    public FighterBHTreeData BHTreeData
    {
        get { return bhTreeData; }
    }

    public BHTreeManager BHTreeMgr
    {
        get { return bhTreeMgr; }
    }

    public override void Update()
    {
        base.Update();
        if (bhTreeMgr != null)
        {
            bhTreeMgr.Update();
        }
    }

    public void PlayAction(string nextClipName)
    {
        if (animator != null && animator.isInitialized && !IsPlaying(nextClipName))
        {
            animator.CrossFade(nextClipName, 0f);
        }
    }

    /// <summary>
    /// Matches the name or tag on layer 0, checking the target state while a transition runs. With
    /// no initialised animator it returns true, so PlayAction then does nothing.
    /// </summary>
    public  bool IsPlaying(string nextClipName)
    {
        if (animator != null && animator.isInitialized)
        {
            if (animator.IsInTransition(0))
            {
                return animator.GetNextAnimatorStateInfo(0).IsName(nextClipName) ||
                       animator.GetNextAnimatorStateInfo(0).IsTag(nextClipName);
            }
            else
            {
                return animator.GetCurrentAnimatorStateInfo(0).IsName(nextClipName)||
                             animator.GetCurrentAnimatorStateInfo(0).IsTag(nextClipName);
            }
        }
        return true;
    }

    public override void Dispose()
    {
        animator = null;

        // Each helper is disposed and nulled before base.Dispose, so a second call skips them.
        if (bhTreeMgr != null)
        {
            bhTreeMgr.Dispose();
            bhTreeMgr = null;
        }

        if (bhTreeData != null)
        {
            bhTreeData.Dispose();
            bhTreeData = null;
        }

        base.Dispose();
    }
}
