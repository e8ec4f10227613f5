/// <summary>
/// Type of icon.
/// </summary>
public enum BenefitIconType
{
    /// <summary>
    /// Sprite.
    /// </summary>
    Sprite = 1,

    /// <summary>
    /// Skill.
    /// </summary>
    Skill = 2
}

/// <summary>
/// Base for shop benefit icons. The type tag tells the view which subclass to cast to.
/// </summary>
public abstract class BenefitIcon
{
    protected BenefitIcon(BenefitIconType benefitIconType)
    {
        this.BenefitIconType = benefitIconType;
    }

    /// <summary>
    /// Type of icon.
    /// </summary>
    public BenefitIconType BenefitIconType { get; private set; }
}
