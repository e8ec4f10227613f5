using System;
using System.Collections.Generic;
using System.Linq;
using ClientScript.Shop;
using Dranera.PocketTroopers;

/// <summary>
/// The shop: the products of all its managers, the in-app purchases among them, and the offers to
/// buy exactly the resources a player lacks for something.
/// </summary>
public sealed class Shop
{
    private readonly Player player;

    private readonly InAppPurchaseProductsManager inAppPurchaseProductsManager;

    private readonly List<ShopProductsManager> productsManagers;

    private readonly IShopComponent shopComponent;

    /// <summary>
    /// Initializes a new instance of the <see cref="Shop"/> class.
    /// </summary>
    /// <param name="player">The player who buys.</param>
    /// <param name="inAppPurchaseProductsManager">The manager of the store's in-app purchases.</param>
    /// <param name="productsManagers">The managers of the other products.</param>
    /// <param name="shopComponent">The component building the shop's requests.</param>
    public Shop(Player player, InAppPurchaseProductsManager inAppPurchaseProductsManager, IEnumerable<ShopProductsManager> productsManagers, IShopComponent shopComponent)
    {
        AssertUtils.NotNull(player, "player");
        AssertUtils.NotNull(inAppPurchaseProductsManager, "inAppPurchaseProductsManager");
        this.player = player;
        this.inAppPurchaseProductsManager = inAppPurchaseProductsManager;
        this.shopComponent = shopComponent;

        this.productsManagers = new List<ShopProductsManager> { inAppPurchaseProductsManager };
        this.productsManagers.AddRange(productsManagers);
        foreach (var productsManager in this.productsManagers)
        {
            productsManager.ProductsUpdated += this.ProductsManager_ProductsUpdated;
            productsManager.ProductAcquiringStarted += this.ProductsManager_ProductAcquiringStarted;
            productsManager.ProductAcquiringFinished += this.ProductsManager_ProductAcquiringFinished;
        }

        inAppPurchaseProductsManager.RestoreTransactionsFinished += this.InAppPurchaseProductsManager_RestoreTransactionsFinished;
        inAppPurchaseProductsManager.RestoreTransactionsFailed += this.InAppPurchaseProductsManager_RestoreTransactionsFailed;
    }

    public event Action ProductsListUpdated;

    public event Action ProductAcquiringStarted;

    public event Action ProductAcquiringFinished;

    public event Action RestorePurchasesFinished;

    public event Action RestorePurchasesFailed;

    public event Action NewArrivalsUpdated;

    /// <summary>
    /// Gets a value indicating whether the store's purchases are loaded (or failed to load).
    /// </summary>
    public bool ArePurchasesInitialized
    {
        get { return this.inAppPurchaseProductsManager.ArePurchasesInitialized; }
    }

    /// <summary>
    /// Gets a value indicating whether the player has ever bought gold.
    /// </summary>
    public bool WasGoldPurchased
    {
        get { return this.inAppPurchaseProductsManager.WasGoldPurchased; }
    }

    /// <summary>
    /// Gets a value indicating whether the store offers gold multipliers.
    /// </summary>
    public bool HasMultiplierProducts
    {
        get { return this.inAppPurchaseProductsManager.HasMultiplierProducts; }
    }

    /// <summary>
    /// Gets the count of products the player has not seen yet.
    /// </summary>
    public int NewArrivalsCount
    {
        get { return this.GetShopProducts(product => product.IsNewArrival).Count; }
    }

    /// <summary>
    /// Loads the store's purchases, or refreshes them when they are loaded already.
    /// </summary>
    public void LoadPurchasesList()
    {
        this.inAppPurchaseProductsManager.Update();
    }

    /// <summary>
    /// Asks the store for the purchases the player made before, to confirm them again.
    /// </summary>
    public void RestorePurchases()
    {
        this.inAppPurchaseProductsManager.RestorePurchases();
    }

    /// <summary>
    /// Gets the products of one shop section.
    /// </summary>
    public IList<ShopProduct> GetShopProducts(ShopProductType productType)
    {
        return this.GetShopProducts(product => product.Type == productType);
    }

    /// <summary>
    /// Gets the products that match a condition.
    /// </summary>
    public IList<ShopProduct> GetShopProducts(Func<ShopProduct, bool> predicate)
    {
        return this.productsManagers
            .SelectMany(manager => manager.GetProducts())
            .Where(product => product != null && predicate(product))
            .ToList();
    }

    /// <summary>
    /// Gets a product that buys the given amount of a resource, for a player who lacks it.
    /// </summary>
    public ShopProduct GetResourceAqcuiringProduct(PlayerResourceType resource, int amount)
    {
        var product = new AddPlayerResourceProduct(GameContext.Game.AuthorizationController, this.player, this.shopComponent, resource, amount);
        product.AcquiringStarted += this.ResourceProduct_AcquiringStarted;
        product.AcquireSucceeded += this.ResourceProduct_AcquireFinished;
        product.AcquireFailed += this.ResourceProduct_AcquireFinished;
        return product;
    }

    /// <summary>
    /// Marks the new products of one section as seen.
    /// </summary>
    public void ResetNewArrivals(ShopProductType productType)
    {
        foreach (var product in this.GetShopProducts(item => item.Type == productType && item.IsNewArrival))
        {
            product.SetViewed();
        }

        this.OnEvent(this.NewArrivalsUpdated);
    }

    private void ProductsManager_ProductsUpdated()
    {
        this.OnEvent(this.ProductsListUpdated);
        this.OnEvent(this.NewArrivalsUpdated);
    }

    private void ProductsManager_ProductAcquiringStarted()
    {
        this.OnEvent(this.ProductAcquiringStarted);
    }

    private void ProductsManager_ProductAcquiringFinished()
    {
        this.OnEvent(this.ProductAcquiringFinished);
    }

    private void ResourceProduct_AcquiringStarted(IProductAcquiring product)
    {
        this.OnEvent(this.ProductAcquiringStarted);
    }

    private void ResourceProduct_AcquireFinished(IProductAcquiring product)
    {
        product.AcquiringStarted -= this.ResourceProduct_AcquiringStarted;
        product.AcquireSucceeded -= this.ResourceProduct_AcquireFinished;
        product.AcquireFailed -= this.ResourceProduct_AcquireFinished;
        this.OnEvent(this.ProductAcquiringFinished);
    }

    private void InAppPurchaseProductsManager_RestoreTransactionsFinished()
    {
        this.OnEvent(this.RestorePurchasesFinished);
    }

    private void InAppPurchaseProductsManager_RestoreTransactionsFailed()
    {
        this.OnEvent(this.RestorePurchasesFailed);
    }

    private void OnEvent(Action handler)
    {
        if (handler != null)
        {
            handler();
        }
    }
}
