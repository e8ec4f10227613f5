/*
 * Base for chest markers: a chest counts as new while the subclass's IsNeededState holds and its
 * identity is not in the persistent viewed-products storage. SetViewed records the identity only
 * while that state holds, so viewing a chest outside that state does not stop it from showing as
 * new later.
 */
using ClientScript.Shop;
public abstract class ChestNewArrivalMarker : ShopProductNewArrivalMarker
{
	private ShopNewArrivalIdentity shopNewArrivalIdentity;

	protected ChestProvider ChestProvider
	{
		get;
		private set;
	}

	public override bool IsNew
	{
		get
		{
			return IsNeededState && !IsViewedByPlayer;
		}
	}

	private bool IsViewedByPlayer
	{
		get
		{
			return Storage.IsViewed(shopNewArrivalIdentity);
		}
	}

	protected abstract bool IsNeededState { get; }

	private ViewedShopProductsStorage Storage
	{
		get
		{
			return LazyPersistentSingleton<ViewedShopProductsStorage>.Instance;
		}
	}

	public ChestNewArrivalMarker(ShopNewArrivalIdentity shopNewArrivalIdentity, ChestProvider chestProvider)
	{
		this.shopNewArrivalIdentity = shopNewArrivalIdentity;
		ChestProvider = chestProvider;
	}

	public override void SetViewed()
	{
		if (IsNeededState)
		{
			Storage.StoreViewed(shopNewArrivalIdentity);
		}
	}
}
