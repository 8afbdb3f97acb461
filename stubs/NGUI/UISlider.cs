// Stand-in for NGUI's UISlider: a progress bar the player can drag (dragging is not modelled).
public class UISlider : UIProgressBar
{
}
