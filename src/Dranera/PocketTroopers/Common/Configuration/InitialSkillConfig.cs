namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A skill that a rookie starts with, at a level.
    /// </summary>
    public sealed class InitialSkillConfig
    {
        public SkillName Skill { get; set; }

        public int Level { get; set; }
    }
}
