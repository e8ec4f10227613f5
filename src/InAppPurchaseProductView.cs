/// <summary>
/// Reads the discount for an in-app product from the game configuration, using the product Id.
/// </summary>
public abstract class InAppPurchaseProductView : ShopProductView
{
    protected override double GetDiscountValue()
    {
        GameConfigProvider config = new GameConfigProvider();
        return config.GetInAppPurchaseDiscountValue(Product.Id);
    }
}
