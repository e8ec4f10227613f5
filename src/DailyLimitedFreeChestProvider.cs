/*
 * Chest offer that is free a limited number of times per server day, with a timeout between free
 * collections, and costs the configured paid price otherwise. A lazy timer counts down to the next
 * free moment.
 */
using System;
using Dranera.PocketTroopers;

public class DailyLimitedFreeChestProvider : ChestProvider
{
    private static readonly TimeSpan OneDay = TimeSpan.FromDays(1);
    private readonly LazyTimer timer;
    private int freeCollectedToday;

    public DailyLimitedFreeChestProvider(string id, DateTime lastFreeCollectedAt, int freeCollectedToday, PlayerResources playerResources)
        : base(id, playerResources)
    {
        LastFreeCollectedAt = lastFreeCollectedAt;
        FreeCollectedToday = freeCollectedToday;
        // TimeRemaining is evaluated here, after both fields are set, so the timer starts from the
        // remaining time at construction; it is negative or zero if a free chest is already due.
        timer = new LazyTimer(TimeRemaining);
        timer.Start();
    }

    public ITimer Timer
    {
        get { return timer; }
    }

    public override Price CurrentPrice
    {
        get
        {
            var price = ChestConfiguration.GetPaidChestPrice(Id);
            return IsFreeAvailable ? new Price() : Price.FromPlayerResource(price);
        }
    }

    public DateTime LastFreeCollectedAt { get; private set; }

    public int FreeCollectedToday
    {
        get
        {
            // The stored count applies only to the date of the last free collection. If the last
            // one was at 23:50 and it is now 00:05 the next day, the dates differ by one day and
            // the count reads as 0.
            if (ServerTime.UtcNow.Date - LastFreeCollectedAt.Date >= OneDay)
            {
                return 0;   
            }

            return freeCollectedToday;
        }

        private set
        {
            freeCollectedToday = value;
        }
    }

    public int DayLimitFree
    {
        get { return ChestConfiguration.GetDailyLimitForFreeChest(Id); }
    }

    public bool IsFreeAvailableToday
    {
        get { return DayLimitFree > FreeCollectedToday; }
    }

    private DateTime NextFreeAvailableAt
    {
        get
        {
            // While the daily limit is not reached, the next free chest is due one timeout after
            // the last collection; otherwise it is due at the start of the next server day.
            if (IsFreeAvailableToday)
            {
                return LastFreeCollectedAt + ChestConfiguration.GetLimitedFreeChestPaidTimeout(Id);
            }
            
            return ServerTime.UtcNow.Date.Add(OneDay);
        }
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
