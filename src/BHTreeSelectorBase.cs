/*
 * Base for the manager's selectors: it holds the fighter, a Player view of it, the current child
 * sequence and a type tag.
 */
using UnityEngine;

public class BHTreeSelectorBase : BHTreeNodeBase
{
    protected Fighter fighter;
    protected BHTreeSquenceBase currSequence;
    protected BHTreeSelectorType selectorType;
    public BHTreeSelectorBase(Fighter fighter)
    {
        this.fighter = fighter;
        this.selectorType = BHTreeSelectorType.None;
        // AddChild runs from the base constructor, before a subclass constructor body, so
        // overrides may rely on fighter but not on fields set in that body.
        AddChild();
    }

    protected Player player
    {
        get { return fighter as Player; }
    }

    public BHTreeSelectorType SelectorType
    {
        get { return selectorType; }
    }

    protected virtual void AddChild()
    {

    }

    /// <summary>
    /// Null means this selector declines, and the manager moves on to the next one.
    /// </summary>
    public virtual BHTreeSelectorBase DoCheck()
    {
        return null;
    }
}
