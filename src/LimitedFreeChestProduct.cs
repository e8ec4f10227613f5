/// <summary>
/// Free chest whose timer is the LimitedFreeChestProvider's. TimerChestProduct uses that timer to
/// show a countdown description while time remains, and everything else comes from ChestProduct.
/// </summary>
public sealed class LimitedFreeChestProduct : TimerChestProduct
{
    private readonly LimitedFreeChestProvider limitedFreeChestProvider;

    public LimitedFreeChestProduct(
            AuthorizationController authController,
            LimitedFreeChestProvider limitedFreeChestProvider,
            ChestProgress chestProgress,
            ShopProductNewArrivalMarker shopProductNewArrivalMarker)
        : base(authController, limitedFreeChestProvider, chestProgress, shopProductNewArrivalMarker)
    {
        this.limitedFreeChestProvider = limitedFreeChestProvider;
    }

    public override ITimer Timer
    {
        get { return limitedFreeChestProvider.Timer; }
    }
}
