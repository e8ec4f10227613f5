namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A soldier offered on the recruiting field.
    /// </summary>
    public sealed class Rookie
    {
        /// <summary>
        /// The rookie's place on the recruiting field; the server recruits by it.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// A veteran starts with experience and costs more.
        /// </summary>
        public bool IsVeteran { get; set; }

        public SoldierProfile InitialProfile { get; set; }
    }
}
