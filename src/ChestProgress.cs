/*
 * Holds the chest providers built from server data and sends supply requests for them. UpdateData
 * maps each data record to a provider class by its runtime type, replaces the whole list and
 * raises Updated. A successful supply refreshes the inventory and resources from the reply and
 * rebuilds the providers from it. SupplySucceeded is raised after that, so listeners get Updated
 * first.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.Unity.Common.Core;

public sealed class ChestProgress
{
    private readonly Inventory playerInventory;
    private readonly PlayerResources playerResources;
    private readonly IChestComponent chestComponent;
    private IEnumerable<ChestProvider> providers;

    public ChestProgress(IChestComponent chestComponent, PlayerResources playerResources, Inventory playerInventory)
    {
        this.playerResources = playerResources;
        this.playerInventory = playerInventory;
        this.chestComponent = chestComponent;
        // Starts as an empty list, so Providers can be enumerated before the first UpdateData.
        providers = new List<ChestProvider>();
    }

    public event Action SupplySucceeded;

    public event Action Updated;

    public IEnumerable<ChestProvider> Providers
    {
        get { return providers; }
    }

    public void UpdateData(IEnumerable<ChestProviderData> chestProvidersData)
    {
        var chestProviders = new List<ChestProvider>();
        foreach (var data in chestProvidersData)
        {
            ChestProvider chestProvider;
            // The type checks run in this order and the first match wins; a record that matches
            // none of them becomes an unlimited paid provider.
            if (data is DailyLimitedFreeChestProviderData)
            {
                var chestData = (DailyLimitedFreeChestProviderData)data;
                chestProvider = new DailyLimitedFreeChestProvider(
                    chestData.Id, chestData.LastFreeCollectedAt, chestData.FreeCollectedToday, playerResources);
            }
            else if (data is LimitedFreeChestProviderData)
            {
                var chestData = (LimitedFreeChestProviderData)data;
                chestProvider = new LimitedFreeChestProvider(chestData.Id, chestData.LastFreeCollectedAt, playerResources);
            }
            else if (data is LimitedPaidChestProviderData)
            {
                var chestData = (LimitedPaidChestProviderData)data;
                chestProvider = new LimitedPaidChestProvider(chestData.Id, chestData.LastPurchasedAt, playerResources);
            }
            else
            {
                chestProvider = new UnlimitedPaidChestProvider(data.Id, playerResources);
            }

            chestProviders.Add(chestProvider);
        }

        // The new list is swapped in only once it is complete; earlier provider objects, with
        // their timers, are no longer exposed.
        providers = chestProviders;

        OnUpdated();
    }

    public void SupplyChests(string chestProviderId)
    {
        // Only success is handled here; a failed supply leaves inventory, resources and providers
        // unchanged.
        var operation = chestComponent.SupplyChests(chestProviderId);
        operation.Succeeded += SupplyChestsOperation_Succeeded;
        operation.Send();
    }

    private void SupplyChestsOperation_Succeeded(ChestSuppliedEventArgs args)
    {
        // Inventory and resources are updated before the providers, so Updated listeners already
        // see the new balance.
        playerInventory.UpdateData(args.InventoryData);
        playerResources.SetResources(args.Money, args.SkillPoints);
        UpdateData(args.ChestProviders);
        OnSupplySucceeded();
    }

    private void OnSupplySucceeded()
    {
        var handler = SupplySucceeded;

        if (handler != null)
        {
            handler();
        }
    }

    private void OnUpdated()
    {
        var handler = Updated;

        if (handler != null)
        {
            handler();
        }
    }
}
