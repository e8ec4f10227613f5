/*
 * Base for chests with a countdown. While the subclass's timer has time remaining, the description
 * is a PopupShop text built from the id and the remaining time. Once the timer reaches zero,
 * ChestProduct's default description returns.
 */
using System;
using Dranera.PocketTroopers.Common;

public abstract class TimerChestProduct : ChestProduct
{
    protected TimerChestProduct(
            AuthorizationController authController,
            ChestProvider chestProvider,
            ChestProgress chestProgress,
            ShopProductNewArrivalMarker shopProductNewArrivalMarker)
        : base(authController, chestProvider, chestProgress, shopProductNewArrivalMarker)
    {
    }

    public abstract ITimer Timer { get; }

    public override string Description
    {
        get
        {
            if (Timer.TimeRemaining > TimeSpan.Zero)
            {
                return GetTimerDescription();
            }
            return base.Description;
        }
    }

    private string GetTimerDescription()
    {
        var descriptionKey = string.Format("{0}TimerDescription", Id);
        var description = Loc.GetTranslation("PopupShop", descriptionKey);

        // The translated text receives the remaining time, formatted with
        // ToShortCoupleTimeComonentString, as argument 0.
        return string.Format(description, Timer.TimeRemaining.ToShortCoupleTimeComonentString());
    }
}
