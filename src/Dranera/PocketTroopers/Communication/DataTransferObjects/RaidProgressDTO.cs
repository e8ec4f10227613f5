using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The player's raids.
    /// </summary>
    public class RaidProgressDTO
    {
        /// <summary>
        /// The time left until the opponents change.
        /// </summary>
        public QuickTimer Timer { get; set; }

        /// <summary>
        /// The ids of the raid opponents; an empty id is a place with no opponent.
        /// </summary>
        public List<string> Opponents { get; set; }
    }
}
