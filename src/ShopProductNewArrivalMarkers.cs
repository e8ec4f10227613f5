/*
 * Defines the identities under which viewed shop products are stored, and the base marker that
 * combines a subclass's shop condition with that stored viewed state. Equals and GetHashCode
 * decide which records count as the same product: extra-slots identities are all equal, chest
 * identities differ by provider and collection time, and room improvement identities differ by
 * name and level.
 */
using System;
using Dranera.PocketTroopers.Common;
using ClientScript.Shop;
public sealed class ArsenalExtraSlotsNewArrivalIdentity : ShopNewArrivalIdentity
{
	public override string ToString()
	{
		return base.GetType().Name;
	}

	public override bool Equals(object other)
	{
		// Every instance is equal to every other and has hash 0, so a single viewed record covers
		// the extra-slots product.
		return other is ArsenalExtraSlotsNewArrivalIdentity;
	}

	public override int GetHashCode()
	{
		return 0;
	}
}
public sealed class ChestNewArrivalIdentity : ShopNewArrivalIdentity
{
	public DateTime LastCollectedAt
	{
		get;
		private set;
	}

	public string ChestProviderId
	{
		get;
		private set;
	}

	public ChestNewArrivalIdentity(string chestProviderId, DateTime lastCollectedAt)
	{
		ChestProviderId = chestProviderId;
		LastCollectedAt = lastCollectedAt;
	}

	public override string ToString()
	{
		return string.Concat(ChestProviderId, " ", LastCollectedAt);
	}

	public override bool Equals(object other)
	{
		// Equality compares the provider id and the collection time.
		ChestNewArrivalIdentity chestNewArrivalIdentity = other as ChestNewArrivalIdentity;
		if (chestNewArrivalIdentity == null)
		{
			return false;
		}
		// A different collection time makes an unequal identity, so a chest collected again counts
		// as unviewed.
		return string.Equals(ChestProviderId, chestNewArrivalIdentity.ChestProviderId) && LastCollectedAt.Equals(chestNewArrivalIdentity.LastCollectedAt);
	}

	public override int GetHashCode()
	{
		// Uses the same two fields as Equals, so equal identities hash alike.
		return ChestProviderId.GetHashCode() ^ LastCollectedAt.GetHashCode();
	}
}
/// <summary>
/// Same viewed logic as the chest marker base, but keyed by an identity given at construction and
/// gated by IsNewInShop.
/// </summary>
public abstract class DeviceCachedNewArrivalMarker : ShopProductNewArrivalMarker
{
	private ShopNewArrivalIdentity shopNewArrivalIdentity;

	public override bool IsNew
	{
		get
		{
			return IsNewInShop && !IsViewedByPlayer;
		}
	}

	private bool IsViewedByPlayer
	{
		get
		{
			return Storage.IsViewed(shopNewArrivalIdentity);
		}
	}

	protected abstract bool IsNewInShop { get; }

	private ViewedShopProductsStorage Storage
	{
		get
		{
			return LazyPersistentSingleton<ViewedShopProductsStorage>.Instance;
		}
	}

	protected DeviceCachedNewArrivalMarker(ShopNewArrivalIdentity shopNewArrivalIdentity)
	{
		this.shopNewArrivalIdentity = shopNewArrivalIdentity;
	}

	public override void SetViewed()
	{
		// Stores the view only while the product is new in the shop, so a view before it becomes
		// available does not hide it later.
		if (IsNewInShop)
		{
			Storage.StoreViewed(shopNewArrivalIdentity);
		}
	}
}
public sealed class RoomImprovementNewArrivalIdentity : ShopNewArrivalIdentity
{
	public RoomImprovementName ImprovementName
	{
		get;
		private set;
	}

	public int ImprovementLevel
	{
		get;
		private set;
	}

	public RoomImprovementNewArrivalIdentity(RoomImprovementName roomImprovementName, int improvementLevel)
	{
		ImprovementName = roomImprovementName;
		ImprovementLevel = improvementLevel;
	}

	/// <summary>
	/// True only for the same improvement at a strictly higher level; e.g. Radar 3 against Radar 2
	/// is newer, but Radar 2 against Radar 2 is not.
	/// </summary>
	public override bool IsNewerThan(ShopNewArrivalIdentity identity)
	{
		RoomImprovementNewArrivalIdentity roomImprovementNewArrivalIdentity = identity as RoomImprovementNewArrivalIdentity;
		if (roomImprovementNewArrivalIdentity != null)
		{
			bool isSameImprovement = ImprovementName == roomImprovementNewArrivalIdentity.ImprovementName;
			bool isHigherLevel = ImprovementLevel > roomImprovementNewArrivalIdentity.ImprovementLevel;
			return isSameImprovement && isHigherLevel;
		}
		return false;
	}

	public override bool Equals(object other)
	{
		// Checks reference equality and null first; after that, equality needs a matching name and
		// a matching level.
		if (object.ReferenceEquals(this, other))
		{
			return true;
		}
		if (object.ReferenceEquals(other, null))
		{
			return false;
		}
		RoomImprovementNewArrivalIdentity roomImprovementNewArrivalIdentity = other as RoomImprovementNewArrivalIdentity;
		if (roomImprovementNewArrivalIdentity != null)
		{
			return roomImprovementNewArrivalIdentity.ImprovementName == ImprovementName && ImprovementLevel == roomImprovementNewArrivalIdentity.ImprovementLevel;
		}
		return false;
	}

	public override int GetHashCode()
	{
		return ImprovementName.GetHashCode() ^ ImprovementLevel.GetHashCode();
	}

	public override string ToString()
	{
		return string.Concat(ImprovementName, " ", ImprovementLevel);
	}
}
