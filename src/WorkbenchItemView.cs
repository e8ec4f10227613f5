/*
 * Shows one chest stack on the workbench. Show stores the item, picks an icon from the chest
 * quality, shows the count and activates the object. A click raises Selected with the stored item.
 * Hide only deactivates the object, so the stored item is kept.
 */
using System;
using Dranera.PocketTroopers.Common;
using UnityEngine;

public sealed class WorkbenchItemView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("The icon of the item.")]
    private UISprite itemIcon;

    [SerializeField]
    [Tooltip("Label giving information about number of chest of the same quality in player's inventory.")]
    private UISlicedCounter count;

    [SerializeField]
    [Tooltip("Button tracking input on the item.")]
    private UIEventButton itemButton;

    private WorkbenchItem item;

    public event Action<WorkbenchItem> Selected;

    public void Show(WorkbenchItem workbenchItem)
    {
        item = workbenchItem;
        itemIcon.spriteName = GetIconName(workbenchItem.Chest.Quality);
        count.Show(workbenchItem.Count);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Awake()
    {
        itemButton.Click += ItemButton_Click;
    }

    /// <summary>
    /// Maps each chest quality to a sprite name; any quality not listed throws
    /// ArgumentOutOfRangeException, so a new quality needs a case here.
    /// </summary>
    private string GetIconName(ChestQuality quality)
    {
        switch (quality)
        {
            case ChestQuality.Star:
                return "IconStarChest";
            case ChestQuality.Gold:
                return "IconGoldChest";
            case ChestQuality.Legendary:
                return "IconLegendaryChest";
            case ChestQuality.Novice:
                return "IconStarterPack";
            case ChestQuality.Officer:
                return "IconOfficerPack";
            case ChestQuality.Xmas:
                return "IconXmasPack";
            default:
                throw new ArgumentOutOfRangeException("quality", quality, null);
        }
    }

    private void ItemButton_Click()
    {
        OnSelected();
    }

    /// <summary>
    /// Passes the item from the last Show call; before any Show it is null.
    /// </summary>
    private void OnSelected()
    {
        var handlers = Selected;
        if (handlers != null)
        {
            handlers(item);
        }
    }
}
