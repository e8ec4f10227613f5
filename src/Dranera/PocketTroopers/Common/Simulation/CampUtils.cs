namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// Extension methods on <see cref="Camp"/>.
    /// </summary>
    public static class CampUtils
    {
        /// <summary>
        /// The other side of the battle.
        /// </summary>
        public static Camp GetOpponentCamp(this Camp camp)
        {
            return camp == Camp.Attacker ? Camp.Enemy : Camp.Attacker;
        }
    }
}
