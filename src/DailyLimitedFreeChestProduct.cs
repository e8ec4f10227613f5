/*
 * Free chest with a daily limit whose description switches between the timer text and a
 * collected-of-limit count.
 */
using System;
using Dranera.PocketTroopers.Common;

public sealed class DailyLimitedFreeChestProduct : TimerChestProduct
{
    private readonly DailyLimitedFreeChestProvider dailyLimitedFreeChestProvider;

    public DailyLimitedFreeChestProduct(
            AuthorizationController authController,
            DailyLimitedFreeChestProvider dailyLimitedFreeChestProvider,
            ChestProgress chestProgress,
            ShopProductNewArrivalMarker shopProductNewArrivalMarker)
        : base(authController, dailyLimitedFreeChestProvider, chestProgress, shopProductNewArrivalMarker)
    {
        this.dailyLimitedFreeChestProvider = dailyLimitedFreeChestProvider;
    }

    public override ITimer Timer
    {
        get { return dailyLimitedFreeChestProvider.Timer; }
    }

    public override string Description
    {
        get
        {
            // The timer text from TimerChestProduct is shown only while the timer runs and a free
            // chest is still available today. A stopped timer or a used-up day falls back to the
            // count text.
            if (Timer.TimeRemaining > TimeSpan.Zero && dailyLimitedFreeChestProvider.IsFreeAvailableToday)
            {
                return base.Description;
            }
            return GetChestCountDescription();
        }
    }

    private string GetChestCountDescription()
    {
        var descriptionKey = string.Format("{0}CountDescription", Id);
        var description = Loc.GetTranslation("PopupShop", descriptionKey);

        // Format argument 0 is the number collected today and argument 1 is the daily limit, e.g.
        // 2 and 3.
        return string.Format(description, dailyLimitedFreeChestProvider.FreeCollectedToday,
            dailyLimitedFreeChestProvider.DayLimitFree);
    }
}
