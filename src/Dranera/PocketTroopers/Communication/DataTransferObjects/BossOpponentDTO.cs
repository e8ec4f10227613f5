using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A boss the player can attack.
    /// </summary>
    public class BossOpponentDTO
    {
        /// <summary>
        /// The boss mission.
        /// </summary>
        public MissionSummaryDTO Mission { get; set; }

        /// <summary>
        /// The time left to attack the boss.
        /// </summary>
        public QuickTimer Timer { get; set; }
    }
}
