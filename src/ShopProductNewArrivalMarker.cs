/// <summary>
/// Base for deciding whether a shop product shows as new; marking it viewed does nothing unless a
/// subclass overrides it.
/// </summary>
public abstract class ShopProductNewArrivalMarker
{
	public abstract bool IsNew { get; }

	public virtual void SetViewed()
	{
	}
}
