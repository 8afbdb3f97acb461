/// <summary>
/// Base for child sequences: it stores the fighter and exposes it as a Player, which is null for
/// other fighters. DoCheck declines by default.
/// </summary>
public class BHTreeSquenceBase : BHTreeNodeBase
{
    protected Fighter _fighter;
    public BHTreeSquenceBase(Fighter fighter)
    {
        this._fighter = fighter;
    }

    protected Player player
    {
        get { return _fighter as Player; }
    }

    public virtual BHTreeSquenceBase DoCheck()
    {
        return null;
    }
}
