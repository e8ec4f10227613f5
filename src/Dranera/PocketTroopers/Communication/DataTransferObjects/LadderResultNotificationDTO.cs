using System;
using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// Tells how the player finished a ladder.
    /// </summary>
    public class LadderResultNotificationDTO : NotificationDTO
    {
        /// <summary>
        /// The ladder level.
        /// </summary>
        public int LadderLevel { get; set; }

        /// <summary>
        /// The ladder name.
        /// </summary>
        public string LadderName { get; set; }

        /// <summary>
        /// The player's place in the ladder.
        /// </summary>
        public int LadderPosition { get; set; }

        /// <summary>
        /// The index of the reward group the player got into.
        /// </summary>
        public int AwardedGroupIndex { get; set; }

        /// <summary>
        /// The reward.
        /// </summary>
        public PlayerReward LadderReward { get; set; }

        /// <summary>
        /// When the ladder ended.
        /// </summary>
        public DateTime LadderFinishedAt { get; set; }
    }
}
