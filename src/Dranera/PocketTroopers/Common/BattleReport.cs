namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A report of a battle fought against the player's army while the player was away, as the
    /// server sends it: the battle's id and the reward the defense earned.
    /// </summary>
    public sealed class BattleReport
    {
        public string BattleId { get; set; }

        public Money DefenseReward { get; set; }
    }
}
