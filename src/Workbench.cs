using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Opens the chests of the player's inventory: the server picks the rewards, which come back
/// ready to be applied; a relogin while a chest is being opened fails the opening.
/// </summary>
public sealed class Workbench
{
    private readonly Inventory inventory;

    private readonly IChestComponent chestComponent;

    private readonly AuthorizationController authorizationController;

    private readonly Player player;

    private Chest openingChest;

    public Workbench(Inventory inventory, IChestComponent chestComponent, AuthorizationController authorizationController, Player player)
    {
        this.inventory = inventory;
        this.chestComponent = chestComponent;
        this.authorizationController = authorizationController;
        this.player = player;
    }

    /// <summary>
    /// Occurs when a chest is opened, with its rewards.
    /// </summary>
    public event Action<ChestOpenedEventArgs> ChestOpened;

    /// <summary>
    /// Occurs when a chest could not be opened.
    /// </summary>
    public event Action ChestOpenFailed;

    /// <summary>
    /// Gets a value indicating whether the player has chests to open.
    /// </summary>
    public bool HasChests
    {
        get { return this.inventory.GetItemsCount(InventoryCategory.Chest) > 0; }
    }

    /// <summary>
    /// Gets the chests to open, one item for each quality.
    /// </summary>
    public IList<WorkbenchItem> GetWorkbenchItems()
    {
        return this.inventory.GetItems(InventoryCategory.Chest)
            .OfType<ChestSlotItemData>()
            .GroupBy(item => item.ChestQuality)
            .Select(group => new WorkbenchItem(new Chest(group.Key), group.Sum(item => item.ItemsCount)))
            .ToList();
    }

    /// <summary>
    /// Asks the server to open a chest.
    /// </summary>
    public void OpenChest(Chest chest)
    {
        AssertUtils.NotNull(chest, "chest");
        if (this.openingChest != null)
        {
            Logger.LogWarning("A chest is being opened already.", "CONTROLLERS");
            return;
        }

        this.openingChest = chest;
        this.authorizationController.LoginSucceeded += this.AuthorizationController_LoginSucceeded;
        var operation = this.chestComponent.OpenChest(chest.Quality);
        operation.Succeeded += this.OpenChestOperation_Succeeded;
        operation.Send();
    }

    private void OpenChestOperation_Succeeded(CollectRewardOperationEventArgs e)
    {
        if (this.openingChest == null)
        {
            return;
        }

        var chest = this.openingChest;
        this.Finish();
        this.inventory.TakeChest(chest.Quality);

        var rewards = new List<ApplicableReward>();
        foreach (var reward in e.Rewards)
        {
            rewards.Add(this.CreateApplicableReward(reward, e));
        }

        var handler = this.ChestOpened;
        if (handler != null)
        {
            handler(new ChestOpenedEventArgs(rewards));
        }
    }

    private ApplicableReward CreateApplicableReward(PlayerReward reward, CollectRewardOperationEventArgs e)
    {
        if (reward.HasComponent(PlayerRewardComponent.Skills))
        {
            return new ApplicableSkillReward(this.player.Army, reward, e.Arsenal, e.SkillTemporaryItems);
        }

        if (reward.HasComponent(PlayerRewardComponent.VipSubscripton))
        {
            return new ApplicableVipSubscriptionReward(this.player, reward, e.VipSubscription);
        }

        return new ApplicableResourceReward(this.player.Resources, reward);
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        this.Finish();
        var handler = this.ChestOpenFailed;
        if (handler != null)
        {
            handler();
        }
    }

    private void Finish()
    {
        this.openingChest = null;
        this.authorizationController.LoginSucceeded -= this.AuthorizationController_LoginSucceeded;
    }
}
