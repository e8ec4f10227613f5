/*
 * Builds and keeps the shop's resource products: one product per resource entry in the shop
 * configuration, followed by a single advertisement product. The list stays empty until the first
 * Update or a subscribed event. A player update or a revenue multiplier change rebuilds it in
 * full, while a Bank upgrade rebuilds only the cash entries. Every product created is hooked so
 * that starting, failing or succeeding a purchase is passed on as the manager's started and
 * finished notifications.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;

public sealed class PlayerResourceProductsManager : ShopProductsManager
{
    private readonly Player player;
    private readonly IShopComponent shopComponent;

    /// <summary>
    /// Configuration is read again on each rebuild, so changed resource entries show up the next
    /// time the list is built.
    /// </summary>
    private readonly GameConfigProvider cfg = new GameConfigProvider();
    private readonly List<ShopProduct> shopProducts = new List<ShopProduct>();

    public PlayerResourceProductsManager(Player player, IShopComponent shopComponent)
    {
        this.player = player;
        this.shopComponent = shopComponent;
        var militaryBase = player.MilitaryBase;

        player.Updated += Player_Updated;
        player.RevenueMultiplier.Updated += RevenueMultiplier_Updated;
        militaryBase.RoomUpgraded += MilitaryBase_RoomUpgraded;
    }

    public override void Update()
    {
        InitializeProducts();
        OnProductsUpdated();
    }

    /// <summary>
    /// Returns the internal list itself, so callers see later rebuilds and removals through it.
    /// </summary>
    public override IEnumerable<ShopProduct> GetProducts()
    {
        return shopProducts;
    }

    private void ClearProductsList()
    {
        shopProducts.Clear();
    }

    private void InitializeProducts()
    {
        // Clearing first keeps a rebuild from appending a second copy of every product.
        ClearProductsList();

        var resourcesConfig = cfg.GetShopResourceProducts();
        foreach (var resourceConfig in resourcesConfig)
        {
            var shopProduct = CreatePlayerResourceProduct(resourceConfig);
            shopProducts.Add(shopProduct);
        }

        var advertisementProduct = CreateAdvertisementProduct();
        shopProducts.Add(advertisementProduct);
    }

    private ShopProduct CreatePlayerResourceProduct(Dranera.PocketTroopers.Common.ResourceProduct resourceProduct)
    {
        var shopProduct = new PlayerResourceProduct(AuthorizationController, shopComponent, resourceProduct);
        AddProductAcquiringEventHandlers(shopProduct);

        return shopProduct;
    }

    private ShopProduct CreateAdvertisementProduct()
    {
        var shopProduct = new AdvertisementProduct();
        AddProductAcquiringEventHandlers(shopProduct);

        return shopProduct;
    }

    private void RemoveProducts(PlayerResourceType resource)
    {
        // Matches are collected first and removed afterwards, because removing from a List<T>
        // while a foreach walks it throws InvalidOperationException.
        var shopProductsToRemove = new List<PlayerResourceProduct>();
        foreach (var shopProduct in shopProducts)
        {
            var playerResourceProduct = shopProduct as PlayerResourceProduct;
            if (playerResourceProduct != null && playerResourceProduct.Resource == resource)
            {
                shopProductsToRemove.Add(playerResourceProduct);
            }
        }

        foreach (var shopProductToRemove in shopProductsToRemove)
        {
            shopProducts.Remove(shopProductToRemove);
        }
    }

    private void AddProducts(PlayerResourceType resource)
    {
        var resourcesConfig = cfg.GetShopResourceProducts();
        foreach (var resourceConfig in resourcesConfig)
        {
            // Config entries are compared after converting their resource type to
            // PlayerResourceType; entries for other resources are skipped.
            var playerResourceType = resourceConfig.ResourceType.ToPlayerResourceType();
            if (playerResourceType == resource)
            {
                var shopProduct = CreatePlayerResourceProduct(resourceConfig);
                shopProducts.Add(shopProduct);
            }
        }
    }

    private void AddProductAcquiringEventHandlers(IProductAcquiring shopProductAcquiring)
    {
        shopProductAcquiring.AcquiringStarted += ShopProductAcquiring_AcquiringStarted;
        // Failure and success share one handler, so both end the acquisition the same way.
        shopProductAcquiring.AcquireFailed += ShopProductAcquiring_AcquireFinished;
        shopProductAcquiring.AcquireSucceeded += ShopProductAcquiring_AcquireFinished;
    }

    private void Player_Updated()
    {
        Update();
    }

    private void RevenueMultiplier_Updated()
    {
        Update();
    }

    private void MilitaryBase_RoomUpgraded(RoomUpgradedEventArgs e)
    {
        // Other improvements leave the list alone. The cash entries are re-created from
        // configuration and appended, so after a Bank upgrade they follow the advertisement
        // product.
        if (e.UpgradedImprovement == RoomImprovementName.Bank)
        {
            RemoveProducts(PlayerResourceType.Cash);
            AddProducts(PlayerResourceType.Cash);
            OnProductsUpdated();
        }
    }

    private void ShopProductAcquiring_AcquiringStarted(IProductAcquiring shopProductAcquiring)
    {
        OnProductAcquiringStarted();
    }

    private void ShopProductAcquiring_AcquireFinished(IProductAcquiring shopProductAcquiring)
    {
        OnProductAcquiringFinished();
    }
}
