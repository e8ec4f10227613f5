namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// What a soldier is when recruited: class, name, looks and starting stats.
    /// </summary>
    public sealed class SoldierProfile
    {
        public SoldierClass Class { get; set; }

        public FullName FullName { get; set; }

        public Genome Genome { get; set; }

        public SoldierInitialStats InitialStats { get; set; }
    }
}
