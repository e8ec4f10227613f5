namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// Addresses the game links to.
    /// </summary>
    public sealed class LinksConfig
    {
        /// <summary>
        /// The address that feedback and issue reports are mailed to.
        /// </summary>
        public string Feedback { get; set; }
    }
}
