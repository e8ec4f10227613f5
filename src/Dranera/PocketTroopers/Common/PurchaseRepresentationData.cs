namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A store product as the store shows it: title, description and price in the player's
    /// currency.
    /// </summary>
    public sealed class PurchaseRepresentationData
    {
        public PurchaseRepresentationData(string id, string title, string description, string formatedPrice, string currencySymbol)
        {
            this.Id = id;
            this.Title = title;
            this.Description = description;
            this.FormatedPrice = formatedPrice;
            this.CurrencySymbol = currencySymbol;
        }

        /// <summary>
        /// The store's product id.
        /// </summary>
        public string Id { get; private set; }

        public string Title { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// The price as the store formats it, with its currency.
        /// </summary>
        public string FormatedPrice { get; private set; }

        public string CurrencySymbol { get; private set; }
    }
}
