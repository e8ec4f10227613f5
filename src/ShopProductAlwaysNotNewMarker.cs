/// <summary>
/// A marker for products that never show as new; SetViewed keeps the base no-op.
/// </summary>
public sealed class ShopProductAlwaysNotNewMarker : ShopProductNewArrivalMarker
{
	public override bool IsNew
	{
		get
		{
			return false;
		}
	}
}
