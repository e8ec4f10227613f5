// Stand-in for NGUI's UISprite (a widget drawing a named sprite of an atlas).
using UnityEngine;

/// <summary>
/// A widget drawing one sprite of an atlas, chosen by name.
/// </summary>
public class UISprite : UIBasicSprite
{
    [SerializeField]
    private UIAtlas spriteAtlas;

    [SerializeField]

    private string currentSpriteName;

    /// <summary>
    /// The atlas the sprite comes from.
    /// </summary>
    public UIAtlas atlas
    {
        get { return this.spriteAtlas; }
        set { this.spriteAtlas = value; }
    }

    /// <summary>
    /// The name of the sprite in the atlas.
    /// </summary>
    public string spriteName
    {
        get { return this.currentSpriteName; }
        set { this.currentSpriteName = value; }
    }

    /// <summary>
    /// The atlas' data of the current sprite, or null when the atlas has none of that name.
    /// </summary>
    public UISpriteData GetAtlasSprite()
    {
        if (this.spriteAtlas == null || string.IsNullOrEmpty(this.currentSpriteName))
        {
            return null;
        }

        return this.spriteAtlas.GetSprite(this.currentSpriteName);
    }

    /// <summary>
    /// Sizes the widget to the sprite's size in the atlas.
    /// </summary>
    public override void MakePixelPerfect()
    {
        UISpriteData data = this.GetAtlasSprite();
        if (data != null)
        {
            this.SetDimensions(data.width, data.height);
        }
    }
}
