/// <summary>
/// Reports success at once, then shows a rewarded coins video.
/// </summary>
public sealed class AdvertisementProductAcquiringFlow : ShopProductAcquiringFlow
{
    public override void StartAcquiring()
    {
        OnAcquireSucceeded();
        RewardedVideoController.Instance.ShowCoinsVideo();
    }
}
