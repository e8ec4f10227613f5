namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The configuration of skill levels and prices. A skill's weight (its value) decides its
    /// level.
    /// </summary>
    public interface ISkillConfigurationBase
    {
        /// <summary>
        /// The level that the weight reaches.
        /// </summary>
        int GetLevel(SkillName skillName, int weight);

        /// <summary>
        /// The weight that reaches the level.
        /// </summary>
        int GetValue(SkillName skillName, int level);

        /// <summary>
        /// The weight of the highest level.
        /// </summary>
        int GetMaxValue(SkillName skillName);

        /// <summary>
        /// The weight that reaches the level after the one this weight reaches.
        /// </summary>
        int GetValueRequiredForNextLevel(SkillName skillName, int weight);

        bool IsMaxLevel(SkillName skillName, int level);

        /// <summary>
        /// The skill points that raise the skill to the next level.
        /// </summary>
        int GetSkillUpgradePrice(SkillName skillName, int weight);

        /// <summary>
        /// The skill points that repair the broken skill.
        /// </summary>
        int GetSkillRepairPrice(SkillName skillName, int weight);

        /// <summary>
        /// The skill points that selling the skill gives.
        /// </summary>
        int GetSkillSellPrice(int weight, bool isBroken);
    }
}
