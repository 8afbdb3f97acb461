/*
 * Its overrides only forward to UIBaseView and its event hooks are empty, so showing or hiding it
 * does just what the base view does.
 */
using UnityEngine;

/// <summary>
/// 无敌
/// </summary>
public class GodView : UIBaseView
{
    protected override void InitView()
    {
        base.InitView();
    }

    public override void Show(object arg = null)
    {
        base.Show(arg);
    }

    public override void Hide(object arg = null)
    {
        base.Hide(arg);
    }

    protected override void AddEvent()
    {
    }

    protected override void RemoveEvent()
    {
    }
}
