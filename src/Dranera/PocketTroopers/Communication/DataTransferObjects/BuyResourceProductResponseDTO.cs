namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to buying a resource product.
    /// </summary>
    public class BuyResourceProductResponseDTO : PlayerResourcesDTO
    {
        /// <summary>
        /// The product bought.
        /// </summary>
        public string ProductId { get; set; }
    }
}
