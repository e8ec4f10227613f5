/*
 * Displays the daily limited free chest with a countdown. It sorts after starter and officer packs
 * and before the other free and paid chest views listed; any other view falls back to the base
 * ordering.
 */
using System;

public class DailyLimitedFreeChestProductView : TimerChestProductView
{
    public override int CompareTo(ShopProductView other)
    {
        if (other is StarterPackProductView) return 1;
        if (other is OfficerPackProductView) return 1;
        if (other is LimitedFreeChestProductView) return -1;
        if (other is LegendaryUnlimitedPaidChestProductView) return -1;
        if (other is LimitedPaidChestProductView) return -1;
        if (other is UnlimitedPaidChestProductView) return -1;

        return base.CompareTo(other);
    }

    public override bool CanShow(Type productType)
    {
        return productType == typeof(DailyLimitedFreeChestProduct);
    }
}
