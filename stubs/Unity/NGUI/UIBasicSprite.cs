// Stand-in for NGUI's UIBasicSprite (the base of sprites and textures).
/// <summary>
/// Base of the widgets that draw an image: sprites and textures.
/// </summary>
public abstract class UIBasicSprite : UIWidget
{
}
