/*
 * Paid chest backed by an UnlimitedPaidChestProvider that adds nothing to ChestProduct; its price,
 * text and purchase flow all come from the base class and the provider.
 */
using Dranera.PocketTroopers.Common;

public class LegendaryUnlimitedPaidChestProduct : ChestProduct
{
    public LegendaryUnlimitedPaidChestProduct(
            AuthorizationController authController,
            UnlimitedPaidChestProvider unlimitedPaidChestProvider,
            ChestProgress chestProgress,
            ShopProductNewArrivalMarker shopProductNewArrivalMarker)
        : base(authController, unlimitedPaidChestProvider, chestProgress, shopProductNewArrivalMarker)
    {
    }
}
