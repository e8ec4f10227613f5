/*
 * Supplies chests from a provider id and opens a chest of a given quality.
 */
using Dranera.Unity.Common.Core;
using Dranera.PocketTroopers.Common;

public interface IChestComponent
{
    IAsyncOperation<ChestSuppliedEventArgs> SupplyChests(string chestProviderId);

    IAsyncOperation<CollectRewardOperationEventArgs> OpenChest(ChestQuality chestQuality);
}
