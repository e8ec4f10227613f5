using UnityEngine;

/// <summary>
/// Helpers for NGUI's widgets.
/// </summary>
public static class NGUIExtensions
{
    /// <summary>
    /// Shows the sprite of the atlas by its name, at the sprite's own size.
    /// </summary>
    /// <param name="sprite">The widget.</param>
    /// <param name="spriteName">The name of the sprite in the widget's atlas.</param>
    public static void SetSpritePicture(this UISprite sprite, string spriteName)
    {
        sprite.spriteName = spriteName;
        sprite.MakePixelPerfect();
    }

    /// <summary>
    /// Sizes the sprite to its own size times the scale, for example 0.5 for half its size.
    /// </summary>
    /// <param name="sprite">The widget.</param>
    /// <param name="scale">The scale of the sprite's own size.</param>
    public static void SetWidgetScale(this UISprite sprite, float scale)
    {
        sprite.MakePixelPerfect();
        sprite.width = Mathf.RoundToInt(sprite.width * scale);
        sprite.height = Mathf.RoundToInt(sprite.height * scale);
    }
}
