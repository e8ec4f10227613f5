/*
 * Event arguments for a confirmed purchase: the base class holds money and skill points, and this
 * class adds the purchase count, the USD total, the gold multiplier, the inventory and the starter
 * pack flag.
 */
using Dranera.PocketTroopers.Common;

public class PurchaseConfirmedEventArgs : PlayerResourcesEventArgs
{
	public PurchaseConfirmedEventArgs(int inAppsCount, decimal inAppTotalUSD, Money money, int skillPoints, double goldMultiplier, InventoryData inventoryData, bool isStarterPackPurchased)
		: base(money, skillPoints)
	{
		IAPCount = inAppsCount;
		// Stored as decimal, so the USD total avoids binary floating-point rounding.
		IAPTotalUSD = inAppTotalUSD;
		GoldMultiplier = goldMultiplier;
		InventoryData = inventoryData;
		IsStarterPackPurchased = isStarterPackPurchased;
	}

	public int IAPCount { get; private set; }

	public decimal IAPTotalUSD { get; private set; }

	public double GoldMultiplier { get; private set; }

	public InventoryData InventoryData { get; private set; }

	public bool IsStarterPackPurchased { get; private set; }
}
