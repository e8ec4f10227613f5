using System.Collections.Generic;

/// <summary>
/// Assembles the information that the product info pop-up shows about the Christmas pack.
/// </summary>
public sealed class XmasPackProductInfoAssembler
{
    private readonly IShopConfiguration shopConfiguration;

    private readonly RevenueMultiplier revenueMultiplier;

    /// <summary>
    /// Initializes a new instance of the <see cref="XmasPackProductInfoAssembler"/> class.
    /// </summary>
    /// <param name="shopConfiguration">The configuration of the shop's purchases.</param>
    /// <param name="revenueMultiplier">The player's gold multiplier, applied to the gold of the pack.</param>
    public XmasPackProductInfoAssembler(IShopConfiguration shopConfiguration, RevenueMultiplier revenueMultiplier)
    {
        this.shopConfiguration = shopConfiguration;
        this.revenueMultiplier = revenueMultiplier;
    }

    /// <summary>
    /// Gets the information about the Christmas pack: its name as the tagline, its description as the
    /// summary, and its chest and its gold (multiplied as the player's gold is) as the benefits.
    /// </summary>
    /// <param name="product">The Christmas pack product.</param>
    /// <returns>The information to show.</returns>
    public ShopProductInfo GetXmasPackProductInfo(XmasPackProduct product)
    {
        var benefits = new List<ShopProductBenefit>
        {
            new ShopProductBenefit(
                Loc.GetTranslation("ProductInfo", "XmasPackChestBenefit"),
                Loc.GetTranslation("ProductInfo", "XmasPackChestBenefitDescription"),
                new SpriteBenefitIcon(product.PictureName))
        };

        var purchase = this.shopConfiguration.IsPurchaseExists(product.Id) ? this.shopConfiguration.GetPurchase(product.Id) : null;
        if (purchase != null && purchase.GoldContent > 0)
        {
            var gold = this.revenueMultiplier.MultiplyGold(purchase.GoldContent);
            benefits.Add(new ShopProductBenefit(
                Loc.GetFormatedTranslation("ProductInfo", "XmasPackGoldBenefit", gold.GetFormatedLongInteger(',', 3)),
                Loc.GetTranslation("ProductInfo", "XmasPackGoldBenefitDescription"),
                new SpriteBenefitIcon(PlayerResourceType.Gold.GetSpriteName())));
        }

        return new ShopProductInfo(product.Name, product.Description, product, benefits);
    }
}
