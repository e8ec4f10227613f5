using System.Collections.Generic;

/// <summary>
/// Information about shop product.
/// </summary>
public sealed class ShopProductInfo
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ShopProductInfo"/> class.
    /// </summary>
    /// <param name="tagline">A shop product tagline localized.</param>
    /// <param name="summary">A shop product summary localized.</param>
    /// <param name="product">A corresponded <see cref="ShopProduct">ShopProduct</see> object.</param>
    /// <param name="benefits">A collection of <see cref="ShopProductBenefit">benefits</see> given by the product.</param>
    public ShopProductInfo(string tagline, string summary, ShopProduct product, IList<ShopProductBenefit> benefits)
    {
        // Stores the given list itself, not a copy, so later changes by the caller show through
        // Benefits.
        this.Tagline = tagline;
        this.Summary = summary;
        this.Product = product;
        this.Benefits = benefits;
    }

    /// <summary>
    /// Gets a shop product tagline localized.
    /// </summary>
    public string Tagline { get; private set; }

    /// <summary>
    /// Gets a shop product summary localized.
    /// </summary>
    public string Summary { get; private set; }

    /// <summary>
    /// Gets a corresponded <see cref="ShopProduct">ShopProduct</see> object.
    /// </summary>
    public ShopProduct Product { get; private set; }

    /// <summary>
    /// Gets a collection of <see cref="ShopProductBenefit">benefits</see> given by the product.
    /// </summary>
    public IList<ShopProductBenefit> Benefits { get; private set; }
}
