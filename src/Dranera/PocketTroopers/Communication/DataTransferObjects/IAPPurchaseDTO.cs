namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to a confirmed in-app purchase.
    /// </summary>
    public class IAPPurchaseDTO : PlayerResourcesDTO
    {
        /// <summary>
        /// The number of in-app purchases made.
        /// </summary>
        public int IAPCount { get; set; }

        /// <summary>
        /// The sum paid for in-app purchases, in US dollars.
        /// </summary>
        public decimal IAPTotalUSD { get; set; }

        /// <summary>
        /// The gold multiplier.
        /// </summary>
        public double GoldMultiplier { get; set; }

        /// <summary>
        /// The inventory after the purchase.
        /// </summary>
        public InventoryDTO Inventory { get; set; }

        /// <summary>
        /// The promoted packs bought.
        /// </summary>
        public PromotedPacksDTO PromotedPacks { get; set; }
    }
}
