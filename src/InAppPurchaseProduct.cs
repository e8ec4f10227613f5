/*
 * Base for shop entries bought with real money through an IPurchaseManager. The in-app purchase's
 * ProductId becomes the product id, and the entry is never marked as new. Subclasses read the
 * purchase and its representation data to build price and text. Buying creates an
 * InAppPurchaseProductAcquiringFlow with the purchase manager, shop component, player and that id.
 */
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;

public abstract class InAppPurchaseProduct : ShopProduct
{
    private readonly AuthorizationController authController;
    private readonly IPurchaseManager purchaseManager;
    private readonly IShopComponent shopComponent;
    private readonly Player player;

    protected InAppPurchaseProduct(
            AuthorizationController authController,
            IPurchaseManager purchaseManager,
            IShopComponent shopComponent,
            Player player,
            InAppPurchase inAppPurchase,
            PurchaseRepresentationData purchaseData,
            ShopProductType productType)
        : base(inAppPurchase.ProductId, productType, new ShopProductAlwaysNotNewMarker())
    {
        this.authController = authController;
        this.purchaseManager = purchaseManager;
        this.shopComponent = shopComponent;
        this.player = player;
        InAppPurchase = inAppPurchase;
        PurchaseData = purchaseData;
    }

    /// <summary>
    /// Both properties are set only by the constructor; the private setters keep subclasses from
    /// replacing them.
    /// </summary>
    protected InAppPurchase InAppPurchase { get; private set; }

    protected PurchaseRepresentationData PurchaseData { get; private set; }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        return new InAppPurchaseProductAcquiringFlow(
            authController,
            purchaseManager,
            shopComponent,
            player,
            Id);
    }
}
