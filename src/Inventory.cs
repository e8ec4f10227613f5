using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;

/// <summary>
/// The items the player holds (chests, so far), slot by slot as the server reports them.
/// </summary>
public sealed class Inventory
{
    private List<InventorySlotItemData> items = new List<InventorySlotItemData>();

    /// <summary>
    /// Occurs when the items changed.
    /// </summary>
    public event Action Changed;

    /// <summary>
    /// Replaces the items with the server's.
    /// </summary>
    public void UpdateData(InventoryData inventoryData)
    {
        this.items = inventoryData != null && inventoryData.SlotItems != null
            ? inventoryData.SlotItems.Where(item => item != null).ToList()
            : new List<InventorySlotItemData>();
        this.OnChanged();
    }

    /// <summary>
    /// Gets the items of a category that the player has.
    /// </summary>
    public IList<InventorySlotItemData> GetItems(InventoryCategory category)
    {
        return this.items.Where(item => GetCategory(item) == category && item.ItemsCount > 0).ToList();
    }

    /// <summary>
    /// Gets how many items of a category the player has.
    /// </summary>
    public int GetItemsCount(InventoryCategory category)
    {
        return this.GetItems(category).Sum(item => item.ItemsCount);
    }

    /// <summary>
    /// Takes one chest of a quality out, when it was opened.
    /// </summary>
    public void TakeChest(ChestQuality chestQuality)
    {
        var chest = this.items.OfType<ChestSlotItemData>().FirstOrDefault(item => item.ChestQuality == chestQuality && item.ItemsCount > 0);
        if (chest != null)
        {
            chest.ItemsCount--;
            this.OnChanged();
        }
    }

    private static InventoryCategory GetCategory(InventorySlotItemData item)
    {
        return item is ChestSlotItemData ? InventoryCategory.Chest : InventoryCategory.None;
    }

    private void OnChanged()
    {
        var handler = this.Changed;
        if (handler != null)
        {
            handler();
        }
    }
}
