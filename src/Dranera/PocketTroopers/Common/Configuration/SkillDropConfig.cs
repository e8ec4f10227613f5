namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A skill that a soldier class can use from a soldier level on, and how often it drops.
    /// </summary>
    public sealed class SkillDropConfig
    {
        public SkillName Skill { get; set; }

        public int SoldierLevelRequired { get; set; }

        /// <summary>
        /// The relative chance of the skill among the class's drops.
        /// </summary>
        public int DropWeight { get; set; }
    }
}
