namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A product bought with real money in the store: what it contains and its price in dollars.
    /// </summary>
    public sealed class InAppPurchase
    {
        /// <summary>
        /// The store's id of the product.
        /// </summary>
        public string ProductId { get; set; }

        public InAppPurchaseContentType ContentType { get; set; }

        /// <summary>
        /// The gold a gold pack gives.
        /// </summary>
        public int GoldContent { get; set; }

        /// <summary>
        /// The factor by which a multiplier raises the gold of battles.
        /// </summary>
        public double GoldMultiplierContent { get; set; }

        public decimal PriceUSD { get; set; }
    }
}
