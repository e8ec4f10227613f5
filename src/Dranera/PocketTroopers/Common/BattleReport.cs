using System;
using Newtonsoft.Json;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A battle in which another player attacked the player's army, and the reward that defending
    /// it earned.
    /// </summary>
    public sealed class BattleReport
    {
        public BattleReport()
        {
            this.DefenseReward = Money.Zero;
        }

        public string BattleId { get; set; }

        /// <summary>
        /// The attacking player, whom a revenge battle is fought against.
        /// </summary>
        public string OpponentId { get; set; }

        public string OpponentName { get; set; }

        /// <summary>
        /// The battle's result for the player, the defender.
        /// </summary>
        public BattleResult Result { get; set; }

        public DateTime BattleDate { get; set; }

        /// <summary>
        /// The money that the defense earned; it is collected from the report.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Money DefenseReward { get; set; }

        public bool IsRewardCollected { get; set; }
    }
}
