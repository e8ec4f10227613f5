using System.Collections.Generic;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The player's progress against the bosses.
    /// </summary>
    public class BossProgressDTO
    {
        /// <summary>
        /// The number of boss attacks won.
        /// </summary>
        public int AttacksWonCounter { get; set; }

        /// <summary>
        /// The version of the boss missions the server holds.
        /// </summary>
        public long MissionsVersion { get; set; }

        /// <summary>
        /// The boss missions; null when the client's copy is up to date.
        /// </summary>
        public List<BossOpponentDTO> Missions { get; set; }
    }
}
