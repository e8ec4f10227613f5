using System.Collections.Generic;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The player's connection to one social network.
    /// </summary>
    public class SocialConnectionDTO
    {
        /// <summary>
        /// The player's id in the social network.
        /// </summary>
        public string InternalId { get; set; }

        /// <summary>
        /// The ids of the groups the player joined.
        /// </summary>
        public List<string> Groups { get; set; }
    }
}
