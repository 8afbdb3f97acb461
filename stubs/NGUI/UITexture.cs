// Stand-in for NGUI's UITexture: a widget that shows a texture (held through UIWidget.mainTexture).
public class UITexture : UIBasicSprite
{
}
