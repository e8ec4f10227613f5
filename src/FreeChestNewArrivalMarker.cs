/*
 * Shows a chest as new while its provider's current price is zero, that is while the chest is
 * free.
 */
using ClientScript.Shop;
public class FreeChestNewArrivalMarker : ChestNewArrivalMarker
{
	protected override bool IsNeededState
	{
		get
		{
			return base.ChestProvider.CurrentPrice.IsZero;
		}
	}

	public FreeChestNewArrivalMarker(ShopNewArrivalIdentity shopNewArrivalIdentity, ChestProvider chestProvider)
		: base(shopNewArrivalIdentity, chestProvider)
	{
	}
}
