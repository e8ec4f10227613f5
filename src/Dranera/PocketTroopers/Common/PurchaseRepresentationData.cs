namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A product of the platform's store as the store shows it: id, title, description, price
    /// formatted in the player's currency, and that currency.
    /// </summary>
    public sealed class PurchaseRepresentationData
    {
        public PurchaseRepresentationData(string id, string title, string description, string formatedPrice, string currencySymbol)
        {
            Id = id;
            Title = title;
            Description = description;
            FormatedPrice = formatedPrice;
            CurrencySymbol = currencySymbol;
        }

        public string Id { get; private set; }

        public string Title { get; private set; }

        public string Description { get; private set; }

        public string FormatedPrice { get; private set; }

        public string CurrencySymbol { get; private set; }
    }
}
