namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// Values of the boss missions.
    /// </summary>
    public sealed class BossMissionConfig
    {
        /// <summary>
        /// The won attacks after which a new boss is found.
        /// </summary>
        public int WonAttacksFindCondition { get; set; }
    }
}
