namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// An enemy of a mission and how many of it there are.
    /// </summary>
    public class MissionEnemySummaryDTO
    {
        /// <summary>
        /// The number of such enemies.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// The enemy soldier.
        /// </summary>
        public AbstractSoldierDTO Enemy { get; set; }
    }
}
