/*
 * Waits one second after OnBegin, then casts the player's pick-up skill once. hasUse blocks
 * repeats until OnBegin resets both fields for the next run.
 */
using UnityEngine;

public class BHTreeNeedleSequence : BHTreeSquenceBase
{
    private float delayTime;
    private bool hasUse;
    public BHTreeNeedleSequence(Fighter fighter) : base(fighter)
    {

    }

    public override void OnBegin()
    {
        base.OnBegin();
        this.delayTime = 1f;
        this.hasUse = false;
    }

    public override void Update()
    {
        base.Update();
        if (!hasUse)
        {
            this.delayTime -= Time.deltaTime;
            if (this.delayTime <= 0)
            {
                this.hasUse = true;
                player.CastPickUpSkill();
            }
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();
    }
}
