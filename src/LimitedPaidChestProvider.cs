/*
 * Chest offer that always costs the configured paid price and can be bought only once per
 * availability interval after the last purchase. A lazy timer counts down to when it opens again.
 */
using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers;

public class LimitedPaidChestProvider : ChestProvider
{
    private readonly LazyTimer timer;

    public LimitedPaidChestProvider(string id, DateTime lastPurchasedAt, PlayerResources playerResources)
        : base(id, playerResources)
    {
        LastPurchasedAt = lastPurchasedAt;
        timer = new LazyTimer(TimeRemaining);
        timer.Start();
    }

    public override bool CanSupply()
    {
        // Both conditions must hold: enough resources and the availability interval passed since
        // the last purchase.
        return base.CanSupply() && IsPurchaseAvailable;
    }

    public DateTime LastPurchasedAt { get; private set; }

    public ITimer Timer
    {
        get { return timer; }
    }

    public override Price CurrentPrice
    {
        get
        {
            var price = ChestConfiguration.GetPaidChestPrice(Id);
            return Price.FromPlayerResource(price);
        }
    }

    public bool IsPurchaseAvailable
    {
        // With a 24-hour interval and a purchase at 12:00, buying is blocked until 12:00 the next
        // day.
        get { return ServerTime.UtcNow >= NextPurchaseAvailableAt; }
    }

    private DateTime NextPurchaseAvailableAt
    {
        get { return LastPurchasedAt + ChestConfiguration.GetLimitedPaidChestAvailabilityInterval(Id); }
    }

    private TimeSpan TimeRemaining
    {
        get { return NextPurchaseAvailableAt - ServerTime.UtcNow; }
    }
}
