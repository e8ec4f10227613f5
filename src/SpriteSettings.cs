/// <summary>
/// A sprite to show and the scale of its own size to show it at, for example the icon of a
/// pop-up.
/// </summary>
public sealed class SpriteSettings
{
    /// <summary>
    /// Initializes the settings.
    /// </summary>
    /// <param name="name">The name of the sprite in the atlas.</param>
    /// <param name="dimensionsScale">The scale of the sprite's own size, 1 for its own size.</param>
    public SpriteSettings(string name, float dimensionsScale)
    {
        this.Name = name;
        this.DimensionsScale = dimensionsScale;
    }

    /// <summary>
    /// Gets the name of the sprite in the atlas.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Gets the scale of the sprite's own size.
    /// </summary>
    public float DimensionsScale { get; private set; }
}
