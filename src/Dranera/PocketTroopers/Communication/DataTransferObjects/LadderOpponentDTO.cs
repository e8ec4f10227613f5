using System;
using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A ladder the player can fight in.
    /// </summary>
    public class LadderOpponentDTO
    {
        /// <summary>
        /// The ladder id.
        /// </summary>
        public string LadderId { get; set; }

        /// <summary>
        /// The ladder name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The ladder level.
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// The number of battles of the ladder.
        /// </summary>
        public int BattlesCount { get; set; }

        /// <summary>
        /// The ladder mission.
        /// </summary>
        public MissionSummaryDTO Mission { get; set; }

        /// <summary>
        /// The rank needed to join the ladder.
        /// </summary>
        public PlayerRank RequiredStartRank { get; set; }

        /// <summary>
        /// The time left until the ladder ends.
        /// </summary>
        public QuickTimer Timer { get; set; }

        /// <summary>
        /// How long the ladder stays visible after it ends.
        /// </summary>
        public TimeSpan VisibilityTimeout { get; set; }
    }
}
