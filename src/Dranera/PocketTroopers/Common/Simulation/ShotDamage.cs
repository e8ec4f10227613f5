namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// The damage of one shot.
    /// </summary>
    public sealed class ShotDamage
    {
        public int Amount { get; set; }

        public bool IsCritical { get; set; }

        public bool IsFatal { get; set; }
    }
}
