/*
 * Wraps the officer pack store purchase as a chest-type shop product. Its price comes from the
 * purchase's USD amount and formatted store price, its name is translated from the purchase title,
 * and its icon is the Nirvana chest icon.
 */
using Dranera.PocketTroopers.Common;

public sealed class OfficerPackProduct : InAppPurchaseProduct
{
    public override Price Price => GetPrice();
    public override string Name => GetName();
    public override string Description => GetDescription();

    public string PictureName => ProductIdToProductIconNameMapper.GetChestIconName(ChestQuality.Nirvana);

    public OfficerPackProduct(AuthorizationController authController, IPurchaseManager purchaseManager,
        IShopComponent shopComponent, Player player, PurchaseRepresentationData purchaseData, InAppPurchase inAppPurchase)
        : base(authController, purchaseManager, shopComponent, player, inAppPurchase, purchaseData, ShopProductType.Chest)
    {
    }

    private Price GetPrice()
    {
        return new Price(PriceType.RealCurrency, InAppPurchase.PriceUSD, PurchaseData.FormatedPrice);
    }

    private string GetName()
    {
        return Loc.GetTranslation("ProductInfo", PurchaseData.Title);
    }

    private string GetDescription()
    {
        // The description is a fixed PopupShop key and does not depend on the purchase data.
        var description = Loc.GetTranslation("PopupShop", "OfficerPackDescription");
        return description;
    }
}
