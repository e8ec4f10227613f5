/*
 * Handles the chests tab of the shop. While the tab is shown, it keeps the ChestShopView's chest
 * indicator equal to the number of chests in the player's inventory and shows the "my chests"
 * button. Hiding the tab detaches the inventory handler and hides the button.
 */
using Dranera.PocketTroopers;
public class ChestsSection : ShopSection
{
    private Inventory Inventory
    {
        get { return GameContext.Game.Player.Inventory; }
    }

    private ChestShopView ChestShopView
    {
		// The section's view must be a ChestShopView for this cast to succeed.
		get { return (ChestShopView)View; }
    }

    private int InventoryChestsCount
    {
        get { return this.Inventory.GetItemsCount(InventoryCategory.Chest); }
    }

    public override void HideSection()
    {
        base.HideSection();

        // The base Awake calls HideSection, so this removal also runs before any subscription
        // exists; removing a handler that was never added has no effect.
        this.Inventory.Changed -= Inventory_ChestsCountChanged;
        this.ChestShopView.SetActiveMyChestsButton(false);
    }

    public override void ShowSection()
    {
        base.ShowSection();
        
        this.Inventory.Changed += Inventory_ChestsCountChanged;
        this.ChestShopView.SetChestsIndicatorValue(InventoryChestsCount);
        this.ChestShopView.SetActiveMyChestsButton(true);
    }

    private void Inventory_ChestsCountChanged()
    {
        this.ChestShopView.SetChestsIndicatorValue(InventoryChestsCount);
    }
}
