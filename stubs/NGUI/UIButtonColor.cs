// Stand-in for NGUI's UIButtonColor: the base of UIButton (state colours are not modelled).
public class UIButtonColor : UIWidgetContainer
{
}
