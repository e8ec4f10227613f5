using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The leaderboard of a ladder as the server sends it: the rank it is for, the reward of each
    /// group of places and the participants in order.
    /// </summary>
    public sealed class LadderLeaderboard
    {
        public LadderLeaderboard()
        {
            this.LadderRewardGroups = new Dictionary<int, PlayerReward>();
            this.Leaderboard = new List<LadderParticipantStats>();
        }

        public PlayerRank Rank { get; set; }

        /// <summary>
        /// The reward by the last place of each group.
        /// </summary>
        public Dictionary<int, PlayerReward> LadderRewardGroups { get; set; }

        public List<LadderParticipantStats> Leaderboard { get; set; }
    }
}
