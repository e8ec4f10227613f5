namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A level of a room improvement: its icon, what upgrading to it costs, and the improvement
    /// (and level) it requires.
    /// </summary>
    public sealed class RoomImprovementLevelConfig
    {
        public int Level { get; set; }

        public string IconId { get; set; }

        public Money UpgradeCost { get; set; }

        public RoomImprovementName? RequiredImprovement { get; set; }

        public int RequiredImprovementLevel { get; set; }
    }
}
