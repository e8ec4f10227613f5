using System.Collections.Generic;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// Asks the server to connect a social network account to the player.
    /// </summary>
    public class SocialConnectRequestDTO
    {
        /// <summary>
        /// The player's id in the social network.
        /// </summary>
        public string SocialId { get; set; }

        /// <summary>
        /// The ids of the player's friends in the social network; null when not known.
        /// </summary>
        public IList<string> Friends { get; set; }
    }
}
