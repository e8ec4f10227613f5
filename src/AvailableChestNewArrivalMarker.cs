/*
 * Treats a limited paid chest as new while its provider reports that a purchase is available; the
 * constructor takes only that provider type, so the cast below holds.
 */
using ClientScript.Shop;
public class AvailableChestNewArrivalMarker : ChestNewArrivalMarker
{
	protected override bool IsNeededState
	{
		get
		{
			return ((LimitedPaidChestProvider)base.ChestProvider).IsPurchaseAvailable;
		}
	}

	public AvailableChestNewArrivalMarker(ShopNewArrivalIdentity shopNewArrivalIdentity, LimitedPaidChestProvider chestProvider)
		: base(shopNewArrivalIdentity, chestProvider)
	{
	}
}
