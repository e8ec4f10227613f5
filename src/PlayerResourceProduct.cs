/*
 * Sells a bundle of a player resource as a shop product described by a ResourceProduct record.
 * Price and name come straight from that record. The description asks game configuration for the
 * bundle's amount and formats it into a localized phrase chosen by resource type. Purchases go
 * through a resource acquiring flow built from the stored controller and shop component.
 */
using Dranera.PocketTroopers.Common;

public sealed class PlayerResourceProduct : ShopProduct
{
    private readonly AuthorizationController authController;
    private readonly IShopComponent shopComponent;
    private readonly ResourceProduct productData;

    public override Price Price => GetPrice();
    public override string Name => GetName();
    public override string Description => GetDescription();

    /// <summary>
    /// Converted from the record's resource type on every read.
    /// </summary>
    public PlayerResourceType Resource => productData.ResourceType.ToPlayerResourceType();
    public string PictureName => ProductIdToProductIconNameMapper.GetResourceIconName(Id, Resource);

    public PlayerResourceProduct(AuthorizationController authController, IShopComponent shopComponent, ResourceProduct productData)
        : base(productData.Id, ShopProductType.Resource, new ShopProductAlwaysNotNewMarker())
    {
        this.authController = authController;
        this.shopComponent = shopComponent;
        this.productData = productData;
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        return new PlayerResourceProductAcquiringFlow(authController, shopComponent, Resources, Id);
    }

    private static string GetResourceDescription(PlayerResourceType resourceType, string resourceFormattedString)
    {
        switch (resourceType)
        {
            case PlayerResourceType.Cash:
                return string.Format(Loc.GetTranslation("ProductInfo", "{0} cash"), resourceFormattedString);
            case PlayerResourceType.SkillPoints:
                return string.Format(Loc.GetTranslation("ProductInfo", "{0} stars"), resourceFormattedString);
            // Any type other than Cash or SkillPoints logs an error and yields an empty
            // description.
            default:
                Logger.LogError(string.Format("The player resource type {0} is not supported.", resourceType), "UNGROUPED");
                return string.Empty;
        }
    }

    private Price GetPrice()
    {
        return Price.FromMoney(productData.Price);
    }

    private string GetName()
    {
        return Loc.GetTranslation("ProductInfo", productData.Name);
    }

    private string GetDescription()
    {
        // A new config provider is created on each Description read, since the property
        // re-evaluates every time.
        var gameConfiguration = new GameConfigProvider();
        var amount = gameConfiguration.GetProductResourceAmount(productData);
        // The amount is formatted with ',' as the separator and a group size of 3 before it is
        // inserted into the localized phrase.
        var resourceFormattedString = amount.GetFormatedLongInteger(',', 3);
        return GetResourceDescription(Resource, resourceFormattedString);
    }
}
