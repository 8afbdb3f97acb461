/// <summary>
/// Fallback selector: DoCheck always claims control and OnBegin plays the idle action, so it wins
/// whenever every earlier selector declines.
/// </summary>
public class BHTreeIdleSeletor : BHTreeSelectorBase
{
    public BHTreeIdleSeletor(Fighter fighter) : base(fighter)
    {
        this.selectorType = BHTreeSelectorType.Idle;
    }

    public override BHTreeSelectorBase DoCheck()
    {
        return this;
    }

    public override void OnBegin()
    {
        fighter.PlayAction("idle");
        base.OnBegin();
    }
}
