/*
 * Chest offer that is free once per configured timeout after the last free collection and costs
 * the paid price in between. A lazy timer counts down, starting from the remaining time computed
 * at construction.
 */
using System;
using Dranera.PocketTroopers;

public class LimitedFreeChestProvider : ChestProvider
{
    private readonly LazyTimer timer;

    public LimitedFreeChestProvider(string id, DateTime lastFreeCollectedAt, PlayerResources playerResources)
        : base(id, playerResources)
    {
        LastFreeCollectedAt = lastFreeCollectedAt;
        timer = new LazyTimer(TimeRemaining);
        timer.Start();
    }

    public ITimer Timer
    {
        get { return timer; }
    }

    public DateTime LastFreeCollectedAt { get; private set; }

    public override Price CurrentPrice
    {
        get
        {
            var price = ChestConfiguration.GetPaidChestPrice(Id);
            // With a 4-hour timeout and the last free chest at 10:00, the price is the paid one
            // until 14:00 and zero from then on.
            return IsFreeAvailable ? new Price() : Price.FromPlayerResource(price);
        }
    }

    private DateTime NextFreeAvailableAt
    {
        get { return LastFreeCollectedAt + ChestConfiguration.GetLimitedFreeChestPaidTimeout(Id); }
    }

    private bool IsFreeAvailable
    {
        get { return ServerTime.UtcNow >= NextFreeAvailableAt; }
    }

    private TimeSpan TimeRemaining
    {
        get { return NextFreeAvailableAt - ServerTime.UtcNow; }
    }
}
