namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A chest of a quality.
    /// </summary>
    public sealed class Chest
    {
        public Chest(ChestQuality quality)
        {
            this.Quality = quality;
        }

        public ChestQuality Quality { get; private set; }
    }
}
