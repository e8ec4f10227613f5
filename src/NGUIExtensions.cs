using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Helpers on NGUI sprites.
/// </summary>
public static class NGUIExtensions
{
    /// <summary>
    /// Shows the sprite of the given name from the sprite's atlas; a name the atlas does not hold is
    /// logged.
    /// </summary>
    public static void SetSpritePicture(this UISprite sprite, string spriteName)
    {
        if (sprite.atlas != null && sprite.atlas.GetSprite(spriteName) == null)
        {
            Logger.LogWarning(string.Format("Atlas {0} has no sprite '{1}'.", sprite.atlas.name, spriteName), LogTags.UI);
        }

        sprite.spriteName = spriteName;
    }

    /// <summary>
    /// Shows the sprite the info names, from the info's atlas.
    /// </summary>
    public static void SetSpriteInfo(this UISprite sprite, SpriteInfo spriteInfo)
    {
        sprite.atlas = spriteInfo.Atlas;
        sprite.spriteName = spriteInfo.SpriteName;
    }

    /// <summary>
    /// Sizes the sprite to its picture's own size times the scale.
    /// </summary>
    public static void SetWidgetScale(this UISprite sprite, float scale)
    {
        sprite.MakePixelPerfect();
        sprite.SetDimensions(Mathf.RoundToInt(sprite.width * scale), Mathf.RoundToInt(sprite.height * scale));
    }
}
