/// <summary>
/// View whose overrides add nothing of their own: Show and Hide defer to UIBaseView, and AddEvent
/// and RemoveEvent are empty.
/// </summary>
public class MVPView : UIBaseView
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
