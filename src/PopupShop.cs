/*
 * Runs the in-game store pop-up over a section switcher. Each Show overload first restricts
 * sections according to player and location state. It then opens the pop-up, switches to a section
 * and optionally scrolls to an item. While the pop-up is open, it follows the player's VIP
 * subscription so the countdown stays current. Hide undoes all of this: it unsubscribes, makes
 * every section available again and closes the sections.
 */
using System;
using System.Linq;
using Dranera.PocketTroopers.Backend.Common.Api.Client;
using Dranera.Unity.Common.Core;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Object responsible for the handling of the whole in-game store.
/// </summary>
public sealed class PopupShop : Popup
{
    [Tooltip("Object responsible for default active section.")]
    [SerializeField]
    private ShopProductType defaultShopProductType = ShopProductType.Upgrade;

    [Tooltip("Object responsible for switching between different shop's sections.")]
    [SerializeField]
    private ShopSectionsSwitcherView shopSections;

    [Tooltip("Object responsible for visualization of the player resources's shop.")]
    [SerializeField]
    private ResourcesShopView resourcesShopView;

    [Tooltip("Object visualizing countdown to the moment when the VIP subscription becomes inactive.")]
    [SerializeField]
    private TimerView vipSubscriptionActiveCountdown;

    private Player Player
    {
        get { return GameContext.Game.Player; }
    }

    private Game Game
    {
        get { return GameContext.Game; }
    }

    /// <summary>
    /// Core Show overload that the other overloads route through.
    /// </summary>
    public void Show(ShopProductType productType)
    {
        // Sections are only restricted here. They become Available again only in Hide.
        this.SetupSectionsAvailability();

        // Subscribing only when not already open keeps repeated Show calls, such as switching
        // sections, from adding duplicate handlers. Hide removes the single handler.
        if (!this.IsActive)
        {
            Player.VipSubscriptionChanged += this.Player_VipSubscriptionChanged;
        }

        base.Show();

        shopSections.SwitchSection(productType);
        this.UpdateVipSubscriptionActiveCountdown();
    }

    public void Show(PlayerResourceType resourceType)
    {
        // The Resource section must be switched to before its view can scroll.
        this.Show(ShopProductType.Resource);
        this.resourcesShopView.ScrollTo(resourceType);
    }

    public void Show(ShopProduct product)
    {
        this.Show(product.Type);

        // Looks up the view for the product's own section, which the previous call has just
        // opened.
        ShopView shopView = this.shopSections.GetShopView(product.Type);
        shopView.ScrollTo(product);
    }

    public override void Show()
    {
        // The arrivals here are filtered to the chosen section only, so the scroll targets new
        // items in the section actually opened.
        var initialProductsType = GetInitialProductsType();
        var arrivals = Game.Shop.GetShopProducts(product => product.IsNewArrival && product.Type == initialProductsType);

        this.Show(initialProductsType);

        if (arrivals.Any())
        {
            var shopView = shopSections.GetShopView(initialProductsType);
            shopView.ScrollToLeftOf(arrivals);
        }
    }

    public override void Hide()
    {
        this.Player.VipSubscriptionChanged -= this.Player_VipSubscriptionChanged;

        this.SetAvailableAllSections();
        shopSections.CloseSections();
        base.Hide();
    }

    /// <summary>
    /// Picks the opening section in priority order: any new arrival wins, then owned chests, then
    /// the serialized default.
    /// </summary>
    private ShopProductType GetInitialProductsType()
    {
        var arrivals = Game.Shop.GetShopProducts(product => product.IsNewArrival);
        var availableChests = this.Player.Inventory.GetItemsCount(InventoryCategory.Chest);

        if (arrivals.Any())
        {
            // With new arrivals of several types, the one with the lowest ShopProductType value is
            // chosen.
            return arrivals.Min(arrival => arrival.Type);
        }
        else if (availableChests > 0)
        {
            return ShopProductType.Chest;
        }

        return this.defaultShopProductType;
    }

    private void SetupSectionsAvailability()
    {
        if (this.IsUpgradesBlocked())
        {
            this.DisableShopSections(ShopProductType.Upgrade);
        }

        if (this.IsBonusesBlocked())
        {
            this.DisableShopSections(ShopProductType.PowerUp);
        }

        if (this.IsChestsHidden())
        {
            this.HideShopSections(ShopProductType.Chest);
        }
    }

    /// <summary>
    /// Blocked unless the player is at a military base and has a non-empty army; for example, at
    /// the base with an empty army it is still blocked.
    /// </summary>
    private bool IsUpgradesBlocked()
    {
        var isMilitaryBase = this.Game.CurrentLocation is MilitaryBaseLocation;
        var isEmptyArmy = this.Player.Army.IsEmpty;

        return !isMilitaryBase || isEmptyArmy;
    }

    private bool IsBonusesBlocked()
    {
        return this.Player.Army.IsEmpty;
    }

    private bool IsChestsHidden()
    {
        // Chests stay hidden until the stored "IsWorkbenchUnlocked" flag is true.
        return !AuthorizedPlayerPrefs.GetBool("IsWorkbenchUnlocked");
    }

    private void SetAvailableAllSections()
    {
        // Covers every ShopProductType value, so Hide clears Unavailable and Hidden states from
        // any section.
        ShopProductType[] values = (ShopProductType[])Enum.GetValues(typeof(ShopProductType));

        foreach (var value in values)
        {
            this.shopSections.SetSectionAvailable(value, ShopSectionAvailabilityState.Available);
        }
    }

    private void UpdateVipSubscriptionActiveCountdown()
    {
        // Shows the countdown to the subscription's end only while VIP is active; otherwise the
        // timer is hidden.
        if (Player.VipSubscription.IsActive)
        {
            vipSubscriptionActiveCountdown.Show(Player.VipSubscription, TimeSpanStringFormat.ShortCoupleTimeComponent);
        }
        else
        {
            vipSubscriptionActiveCountdown.Hide();
        }
    }

    private void DisableShopSections(params ShopProductType[] sections)
    {
        foreach (ShopProductType section in sections)
        {
            this.shopSections.SetSectionAvailable(section, ShopSectionAvailabilityState.Unavailable);
        }
    }

    private void HideShopSections(params ShopProductType[] sections)
    {
        foreach (ShopProductType section in sections)
        {
            this.shopSections.SetSectionAvailable(section, ShopSectionAvailabilityState.Hidden);
        }
    }

    private void Player_VipSubscriptionChanged(VipSubscriptionChangedEventArgs e)
    {
        this.UpdateVipSubscriptionActiveCountdown();
    }
}
