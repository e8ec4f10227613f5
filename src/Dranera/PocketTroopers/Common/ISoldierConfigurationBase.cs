namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The configuration of soldier levels, health and skills.
    /// </summary>
    public interface ISoldierConfigurationBase
    {
        /// <summary>
        /// The skill points that open a new skill slot.
        /// </summary>
        int NewSkillPrice { get; }

        /// <summary>
        /// The level that the experience reaches.
        /// </summary>
        int GetLevel(int experience);

        /// <summary>
        /// The experience that reaches the level.
        /// </summary>
        int GetExperience(int level);

        /// <summary>
        /// The health of a soldier with these health points.
        /// </summary>
        int GetMaxHealth(int healthPoints);

        /// <summary>
        /// True when a soldier of the class and level may use the skill.
        /// </summary>
        bool CanAssignSkill(SoldierClass soldierClass, int soldierLevel, SkillName skillName);
    }
}
