using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The bonuses that a player reward includes, e.g. the part added by a gold multiplier.
    /// </summary>
    public sealed class PlayerRewardMetadata
    {
        public PlayerRewardMetadata()
        {
            this.RewardBonuses = new List<PlayerRewardBonus>();
        }

        public IList<PlayerRewardBonus> RewardBonuses { get; set; }

        public void AddRewardBonus(PlayerRewardBonus bonus)
        {
            this.RewardBonuses.Add(bonus);
        }
    }
}
