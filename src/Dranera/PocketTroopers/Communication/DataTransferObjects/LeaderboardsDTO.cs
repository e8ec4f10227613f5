using System.Collections.Generic;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The leaderboards.
    /// </summary>
    public class LeaderboardsDTO
    {
        /// <summary>
        /// The players of the whole game.
        /// </summary>
        public List<PlayerStatsDTO> GlobalLeaderboard { get; set; }

        /// <summary>
        /// The players of the player's rank.
        /// </summary>
        public List<PlayerStatsDTO> RankLeaderboard { get; set; }

        /// <summary>
        /// The players of the player's country.
        /// </summary>
        public List<PlayerStatsDTO> LocalLeaderboard { get; set; }
    }
}
