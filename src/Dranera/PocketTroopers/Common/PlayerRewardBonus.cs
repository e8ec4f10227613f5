namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A part of a reward that a bonus added.
    /// </summary>
    public class PlayerRewardBonus
    {
        public PlayerRewardBonus()
        {
            this.BonusAmount = new PlayerReward();
        }

        /// <summary>
        /// What the bonus added.
        /// </summary>
        public PlayerReward BonusAmount { get; set; }
    }
}
