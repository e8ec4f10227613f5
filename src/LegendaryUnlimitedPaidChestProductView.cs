/*
 * Displays the legendary unlimited paid chest. It sorts after the packs and both free chest views,
 * and before the limited and unlimited paid chest views; anything else uses the base ordering.
 */
using System;

public class LegendaryUnlimitedPaidChestProductView : ChestProductView
{
    public override int CompareTo(ShopProductView other)
    {
        if (other is StarterPackProductView) return 1;
        if (other is OfficerPackProductView) return 1;
        if (other is LimitedFreeChestProductView) return 1;
        if (other is DailyLimitedFreeChestProductView) return 1;
        if (other is LimitedPaidChestProductView) return -1;
        if (other is UnlimitedPaidChestProductView) return -1;

        return base.CompareTo(other);
    }

    public override bool CanShow(Type productType)
    {
        return productType == typeof(LegendaryUnlimitedPaidChestProduct);
    }
}
