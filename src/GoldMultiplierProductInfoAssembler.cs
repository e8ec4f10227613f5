using System.Collections.Generic;

/// <summary>
/// Assembles the information that the product info pop-up shows about a gold multiplier.
/// </summary>
public sealed class GoldMultiplierProductInfoAssembler
{
    /// <summary>
    /// Gets the information about a gold multiplier: its name as the tagline, its description as the
    /// summary and the multiplied gold as the benefit.
    /// </summary>
    /// <param name="product">The gold multiplier product.</param>
    /// <returns>The information to show.</returns>
    public ShopProductInfo GetGenericInfo(MultiplierProduct product)
    {
        var multiplierName = Loc.GetFormatedTranslation("ProductInfo", "GoldMultiplierBenefit", product.MultiplierAmount);
        var multiplierDescription = Loc.GetTranslation("ProductInfo", "GoldMultiplierBenefitDescription");
        var benefits = new List<ShopProductBenefit>
        {
            new ShopProductBenefit(multiplierName, multiplierDescription, new SpriteBenefitIcon(product.PictureName))
        };

        return new ShopProductInfo(product.Name, product.Description, product, benefits);
    }
}
