/// <summary>
/// Benefit icon in sprite form.
/// </summary>
public sealed class SpriteBenefitIcon : BenefitIcon
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SpriteBenefitIcon" /> class.
    /// </summary>
    /// <param name="spriteName">Name of sprite.</param>
    public SpriteBenefitIcon(string spriteName)
        : base(BenefitIconType.Sprite)
    {
        // Name of a sprite set through NGUIExtensions.SetSpritePicture.
        this.SpriteName = spriteName;
    }

    /// <summary>
    /// Gets sprite name for showing.
    /// </summary>
    public string SpriteName { get; private set; }
}
