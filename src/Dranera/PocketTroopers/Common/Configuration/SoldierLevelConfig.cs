namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A soldier level: the experience it needs and how many active skills a soldier of that level
    /// can use.
    /// </summary>
    public sealed class SoldierLevelConfig
    {
        public int Level { get; set; }

        /// <summary>
        /// The experience at which a soldier reaches the level.
        /// </summary>
        public int Experience { get; set; }

        public int ActiveSkillsLimit { get; set; }
    }
}
