namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// Values of the army: the arsenal's extra slots and the health a health point gives.
    /// </summary>
    public sealed class ArmyConfig
    {
        /// <summary>
        /// The number of arsenal slots that can be bought on top of the arsenal level's slots.
        /// </summary>
        public int ArsenalExtraSlotsCount { get; set; }

        public Money ArsenalExtraSlotsPrice { get; set; }

        /// <summary>
        /// The health that each health point of a soldier gives.
        /// </summary>
        public int HealthPerHealthPoint { get; set; }
    }
}
