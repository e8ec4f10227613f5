using System.Collections.Generic;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The ladders open to the player.
    /// </summary>
    public class LadderProgressDTO
    {
        /// <summary>
        /// The version of the ladder missions the server holds.
        /// </summary>
        public long MissionsVersion { get; set; }

        /// <summary>
        /// The ladder missions; null when the client's copy is up to date.
        /// </summary>
        public List<LadderOpponentDTO> Missions { get; set; }
    }
}
