/*
 * Wraps a store purchase that activates a gold multiplier, supplying its shop price, localized
 * name and description, icon, and multiplier amount from the purchase data. Localization keys for
 * the description and for the post-purchase popup are built from the last dot-separated segment of
 * the product Id. After a successful purchase, the base handling runs first and then a
 * confirmation popup announces the activation.
 */
using Dranera.PocketTroopers.Common;

public sealed class MultiplierProduct : InAppPurchaseProduct
{
    public override Price Price => GetPrice();
    public override string Name => GetName();
    public override string Description => GetDescription();

    public string PictureName => ProductIdToProductIconNameMapper.GetMultiplierIconName(Id);

    public double MultiplierAmount => InAppPurchase.GoldMultiplierContent;

    public MultiplierProduct(AuthorizationController authController, IPurchaseManager purchaseManager,
                             IShopComponent shopComponent, Player player, PurchaseRepresentationData purchaseData,
                             InAppPurchase inAppPurchase)
        : base(authController, purchaseManager, shopComponent, player, inAppPurchase, purchaseData, ShopProductType.Resource)
    {
    }

    protected override void AcquiringFlow_AcquireSucceeded()
    {
        base.AcquiringFlow_AcquireSucceeded();

        ShowMultiplierDetailsPopup();
    }

    private void ShowMultiplierDetailsPopup()
    {
        string multiplierProductName = GetMultiplierProductName(Id);
        // For an Id ending in ".Double", the keys become DoubleActivatedTitle and
        // DoubleActivatedDescription in the PopupConfirm table.
        string titleKey = string.Format("{0}ActivatedTitle", multiplierProductName);
        var title = Loc.GetTranslation("PopupConfirm", titleKey);

        string messageKey = string.Format("{0}ActivatedDescription", multiplierProductName);
        var message = Loc.GetTranslation("PopupConfirm", messageKey);

        var confirmButtonText = Loc.GetTranslation("PopupConfirm", "MultiplierActivatedButton");
        PopupManager.ShowActionConfirmationDialog(title, message, confirmButtonText, null, ConfirmPopupIcon.Alert, false);
    }

    private Price GetPrice()
    {
        // The real-currency price keeps the USD amount alongside the store's formatted price
        // string.
        return new Price(PriceType.RealCurrency, InAppPurchase.PriceUSD, PurchaseData.FormatedPrice);
    }

    private string GetName()
    {
        return Loc.GetTranslation("ProductInfo", PurchaseData.Title);
    }
    
    private string GetDescription()
    {
        string multiplierProductName = GetMultiplierProductName(Id);
        string messageKey = string.Format("{0}Description", multiplierProductName);
        string description = Loc.GetTranslation("PopupShop", messageKey);

        return description;
    }

    private string GetMultiplierProductName(string id)
    {
        // Takes the text after the last dot, so "a.b.Double" gives "Double"; an Id with no dot is
        // returned whole.
        string[] splitted = id.Split(new[] { '.' });
        return splitted[splitted.Length - 1];
    }
}
