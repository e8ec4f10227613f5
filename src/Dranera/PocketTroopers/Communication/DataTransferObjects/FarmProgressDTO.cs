using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The player's farm missions.
    /// </summary>
    public class FarmProgressDTO
    {
        /// <summary>
        /// The time left until the farm missions change.
        /// </summary>
        public QuickTimer Timer { get; set; }

        /// <summary>
        /// The version of the farm missions the server holds.
        /// </summary>
        public long MissionsVersion { get; set; }

        /// <summary>
        /// The farm missions; null when the client's copy is up to date.
        /// </summary>
        public List<MissionSummaryDTO> Missions { get; set; }
    }
}
