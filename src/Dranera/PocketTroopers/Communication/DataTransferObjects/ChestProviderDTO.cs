namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A provider of chests.
    /// </summary>
    public class ChestProviderDTO
    {
        /// <summary>
        /// The provider id.
        /// </summary>
        public string Id { get; set; }
    }
}
