using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// How the shop shows its products: discounts and from which campaign mission on a product is
    /// shown.
    /// </summary>
    public sealed class ShopProductsPresentationConfig
    {
        public IList<InAppPurchasePresentationConfig> GoldPresentationConfig { get; set; }

        public IList<InAppPurchasePresentationConfig> GoldMultipliersPresentationConfig { get; set; }

        public IList<StarterPackPresentationConfig> StarterPacksPresentationConfig { get; set; }

        public IList<ChestProviderPresentationConfig> ChestProvidersPresentationConfig { get; set; }
    }
}
