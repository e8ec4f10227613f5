/*
 * Paid chest with no timer, backed by an UnlimitedPaidChestProvider; price, availability, text and
 * purchase flow all come from ChestProduct.
 */
using Dranera.PocketTroopers.Common;

public sealed class UnlimitedPaidChestProduct : ChestProduct
{
    public UnlimitedPaidChestProduct(
            AuthorizationController authController,
            UnlimitedPaidChestProvider unlimitedPaidChestProvider,
            ChestProgress chestProgress,
            ShopProductNewArrivalMarker shopProductNewArrivalMarker)
        : base(authController, unlimitedPaidChestProvider, chestProgress, shopProductNewArrivalMarker)
    {
    }
}
