/*
 * Displays the limited free chest with a countdown. It sorts after the packs and the daily free
 * chest, and before the legendary, limited paid and unlimited paid chest views; anything else uses
 * the base ordering.
 */
using System;

public sealed class LimitedFreeChestProductView : TimerChestProductView
{
    public override int CompareTo(ShopProductView other)
    {
        if (other is StarterPackProductView) return 1;
        if (other is OfficerPackProductView) return 1;
        if (other is DailyLimitedFreeChestProductView) return 1;
        if (other is LegendaryUnlimitedPaidChestProductView) return -1;
        if (other is LimitedPaidChestProductView) return -1;
        if (other is UnlimitedPaidChestProductView) return -1;

        return base.CompareTo(other);
    }

    public override bool CanShow(Type productType)
    {
        return productType == typeof(LimitedFreeChestProduct);
    }
}
