namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The promoted in-app packs the player bought.
    /// </summary>
    public class PromotedPacksDTO
    {
        /// <summary>
        /// Whether the starter pack was bought.
        /// </summary>
        public bool IsStarterPackPurchased { get; set; }
    }
}
