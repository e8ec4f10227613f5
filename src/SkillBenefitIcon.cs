/*
 * Benefit icon carrying a skill rarity, with its type fixed to Skill so views can cast it safely
 * after checking.
 */
using Dranera.PocketTroopers.Common;

public class SkillBenefitIcon : BenefitIcon
{
    public SkillBenefitIcon(SkillRarity skillRarity)
        : base(BenefitIconType.Skill)
    {
        this.SkillRarity = skillRarity;
    }

    /// <summary>
    /// Gets skill rarity.
    /// </summary>
    public SkillRarity SkillRarity { get; private set; }
}
