using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// An army the player can raid.
    /// </summary>
    public class RaidOpponentDTO
    {
        /// <summary>
        /// The opponent player id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The opponent army name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The opponent's game rating.
        /// </summary>
        public int GameRating { get; set; }

        /// <summary>
        /// Whether the opponent is shielded from attacks.
        /// </summary>
        public bool HasShield { get; set; }

        /// <summary>
        /// Whether the opponent is playing now.
        /// </summary>
        public bool IsOnline { get; set; }

        /// <summary>
        /// The reward for winning.
        /// </summary>
        public PlayerReward PossibleReward { get; set; }

        /// <summary>
        /// The time left until the opponent can be rerolled.
        /// </summary>
        public TimeSpan RerollRemainingTime { get; set; }

        /// <summary>
        /// The opponent's soldiers.
        /// </summary>
        public List<SoldierDTO> Soldiers { get; set; }
    }
}
