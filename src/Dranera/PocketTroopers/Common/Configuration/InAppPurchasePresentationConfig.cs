namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The discount that the shop shows for an in-app purchase.
    /// </summary>
    public class InAppPurchasePresentationConfig
    {
        public string ProductId { get; set; }

        public double DiscountValuePercent { get; set; }
    }
}
