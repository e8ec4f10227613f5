/*
 * Chest tile for unlimited paid chests. It sorts after starter packs, officer packs, the free
 * chests, legendary unlimited paid chests and limited paid chests, and leaves every other
 * comparison to ChestProductView.
 */
using System;

public sealed class UnlimitedPaidChestProductView : ChestProductView
{
	#region Public Methods

	public UnlimitedPaidChestProductView()
	{

	}

	public override int CompareTo(ShopProductView other)
	{
		if (other is StarterPackProductView)
		{
			return 1;
		}

        if (other is OfficerPackProductView)
        {
            return 1;
        }

        if (other is LimitedFreeChestProductView)
		{
			return 1;
		}

		if (other is DailyLimitedFreeChestProductView)
		{
			return 1;
		}

        if (other is LegendaryUnlimitedPaidChestProductView)
        {
            return 1;
        }

        if (other is LimitedPaidChestProductView)
        {
            return 1;
        }

        // Any other tile type defers to the base chest comparison.
        return base.CompareTo(other);
	}

	public override bool CanShow(Type productType)
	{
		return productType == typeof(UnlimitedPaidChestProduct);
	}

	#endregion
}
