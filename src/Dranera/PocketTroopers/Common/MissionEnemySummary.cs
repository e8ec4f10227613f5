namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// One kind of enemy soldier of a mission and how many of it the mission has.
    /// </summary>
    public sealed class MissionEnemySummary
    {
        public MissionEnemySummary(ISoldier soldier, int count)
        {
            Soldier = soldier;
            Count = count;
        }

        /// <summary>
        /// Gets the enemy soldier.
        /// </summary>
        public ISoldier Soldier { get; private set; }

        /// <summary>
        /// Gets the count of such soldiers.
        /// </summary>
        public int Count { get; private set; }
    }
}
