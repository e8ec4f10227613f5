namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A chest of a quality; the quality decides what it holds.
    /// </summary>
    public sealed class Chest
    {
        public Chest(ChestQuality quality)
        {
            Quality = quality;
        }

        public ChestQuality Quality { get; private set; }
    }
}
