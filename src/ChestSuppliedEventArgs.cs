/*
 * Event arguments for a chest supply: the base class carries money and skill points, and this
 * class adds the resulting inventory and the chest providers, both stored as passed.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

public class ChestSuppliedEventArgs : PlayerResourcesEventArgs
{
	public ChestSuppliedEventArgs(Money money, int skillPoints, InventoryData inventoryData, IEnumerable<ChestProviderData> chestProviders) : base(money, skillPoints)
	{
		InventoryData = inventoryData;
		ChestProviders = chestProviders;
	}

	public InventoryData InventoryData { get; private set; }

	public IEnumerable<ChestProviderData> ChestProviders { get; private set; }
}
