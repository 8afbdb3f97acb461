/// <summary>
/// Settings view whose lifecycle overrides only call the UIBaseView base, so it shows and hides its
/// display object with no events of its own.
/// </summary>
public class UserSettingView : UIBaseView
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
        base.AddEvent();
    }

    protected override void RemoveEvent()
    {
        base.RemoveEvent();
    }
}
