/*
 * Builds the shop's room improvement products by walking every RoomName and reading that room's
 * improvement configs. Each improvement the room reports as visible in the shop becomes a product.
 * Only player updates trigger a rebuild, which clears the list and re-creates every product.
 * Acquisition events are just passed on as started and finished notifications. Each product gets a
 * new-arrival marker tied to the military base and its improvement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;

public sealed class RoomImprovementProductsManager : ShopProductsManager
{
    private readonly Player player;
    private readonly MilitaryBase militaryBase;

    private readonly GameConfigProvider cfg = new GameConfigProvider();
    private readonly List<ShopProduct> shopProducts = new List<ShopProduct>();

    public RoomImprovementProductsManager(Player player)
    {
        this.player = player;
        militaryBase = player.MilitaryBase;

        player.Updated += Player_Updated;
    }

    public override void Update()
    {
        InitializeProducts();
        OnProductsUpdated();
    }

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
        ClearProductsList();

        // Enum.GetValues lists every member, so two names sharing one value appear twice; Distinct
        // keeps each value once, so each room's products are built only once.
        var roomNames = ((RoomName[]) Enum.GetValues(typeof(RoomName))).Distinct();

        foreach (var roomName in roomNames)
        {
            // This local shadows the field, which is why the field is reached through this.
            var shopProducts = GetRoomUpgradeShopProducts(roomName);
            this.shopProducts.AddRange(shopProducts);
        }
    }

    private IEnumerable<ShopProduct> GetRoomUpgradeShopProducts(RoomName roomName)
    {
        var improvementConfigs = cfg.GetRoomImprovementConfigs(roomName);
        var roomUpgradeShopProducts = new List<ShopProduct>();

        var room = militaryBase.GetRoom(roomName);

        foreach (var improvementConfig in improvementConfigs)
        {
            // Improvements are looked up in the room by the config's name, and products follow the
            // config order.
            var roomImprovement = room.GetImprovement(improvementConfig.Name);

            // Hidden improvements are skipped, so a room may contribute no products.
            if (roomImprovement.IsVisibleInShop)
            {
                var shopProduct = CreateShopProduct(roomImprovement, improvementConfig);
                roomUpgradeShopProducts.Add(shopProduct);
            }
        }

        return roomUpgradeShopProducts;
    }

    private ShopProduct CreateShopProduct(RoomImprovement improvement, RoomImprovementConfig config)
    {
        var newArrivalMarker = new ImprovementProductNewArrivalMarker(militaryBase, improvement);
        var shopProduct = new RoomImprovementProduct(newArrivalMarker, AuthorizationController, player, improvement, config);
        AddProductAcquiringEventHandlers(shopProduct);

        return shopProduct;
    }

    private void AddProductAcquiringEventHandlers(IProductAcquiring shopProductAcquiring)
    {
        shopProductAcquiring.AcquiringStarted += ShopProductAcquiring_AcquiringStarted;
        shopProductAcquiring.AcquireFailed += ShopProductAcquiring_AcquireFinished;
        shopProductAcquiring.AcquireSucceeded += ShopProductAcquiring_AcquireFinished;
    }

    private void Player_Updated()
    {
        Update();
    }

    private void ShopProductAcquiring_AcquiringStarted(IProductAcquiring shopProductAcquiring)
    {
        OnProductAcquiringStarted();
    }

    private void ShopProductAcquiring_AcquireFinished(IProductAcquiring shopProductAcquiring)
    {
        // A finished acquisition does not rebuild the list here; the next player update does.
        OnProductAcquiringFinished();
    }
}
