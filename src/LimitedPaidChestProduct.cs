/*
 * Paid chest limited by a timer taken from its LimitedPaidChestProvider. TimerChestProduct shows a
 * countdown description while that timer has time left, and ChestProduct supplies price,
 * availability and the purchase flow.
 */
using Dranera.PocketTroopers.Common;

public sealed class LimitedPaidChestProduct : TimerChestProduct
{
    private readonly LimitedPaidChestProvider limitedPaidChestProvider;

    public LimitedPaidChestProduct(
            AuthorizationController authController,
            LimitedPaidChestProvider limitedPaidChestProvider,
            ChestProgress chestProgress,
            ShopProductNewArrivalMarker shopProductNewArrivalMarker)
        : base(authController, limitedPaidChestProvider, chestProgress, shopProductNewArrivalMarker)
    {
        this.limitedPaidChestProvider = limitedPaidChestProvider;
    }

    public override ITimer Timer
    {
        get { return limitedPaidChestProvider.Timer; }
    }
}
