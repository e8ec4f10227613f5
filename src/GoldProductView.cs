/*
 * Shop tile for gold in-app purchases. It fills its label and picture from a GoldProduct, paints
 * its background green on every view update, and decides its place among other tiles through
 * CompareTo. A buy tap first offers the gold multiplier advertisement. Only when that declines
 * does the view start the purchase, and it subscribes for a success callback that plays the gold
 * collect sound and then unsubscribes itself.
 */
using System;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class GoldProductView : InAppPurchaseProductView
{
	#region Private Members

	[SerializeField]
	[Tooltip("Reference to the sprite, showing specific picture for the product.")]
	private UITexture productPicture;
	[SerializeField]
	[Tooltip("Label, showing the information about what the player get buying this item.")]
	private UILabel descriptionLabel;
	[SerializeField]
	[Tooltip("Reference to the product background sprite.")]
	private GameObject productBackground;

	#endregion

	#region Public Methods

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        // The cast throws for any other product type, and CanShow limits this view to GoldProduct.
        GoldProduct goldProduct = (GoldProduct)product;

        this.descriptionLabel.text = product.Description;
        SetPictureForSprite(this.productPicture, goldProduct.PictureName);
    }

    public override void UpdateView()
    {
        base.UpdateView();
        this.UpdateColor();
    }

    public override int CompareTo(ShopProductView other)
    {
        if (other is SocialNetworkGroupJoinProductView)
        {
            // Placed before the social group tile when multiplier products exist, and after it
            // otherwise.
            return this.HasMultiplierProducts ? -1 : 1;
        }

        if (other is GoldProductView)
        {
            // Gold tiles sort by ascending price until gold has been bought, then by descending
            // price. For example, prices 5 and 10 give -1 before any purchase and 1 after.
            int result = this.WasGoldPurchased ? -1 : 1;
            return result * this.Product.Price.CompareTo(other.Product.Price);
        }

        if (other is MultiplierProductView)
        {
            return 1;
        }

        if (other is AdvertisementProductView)
        {
            return -1;
        }

        if (other is PlayerResourceProductView)
        {
            return -1;
        }

        return base.CompareTo(other);
    }

    public override bool CanShow(Type productType)
    {
        return productType == typeof(GoldProduct);
    }

	#endregion

	#region Protected Methods

    protected override void OnAcquiringAvailable()
    {
        // A true result means the advertisement path took over the tap, so no purchase is started
        // here.
        if (!LazyPersistentSingleton<GoldMultiplierAdvertisement>.Instance.TryAdvertiseGoldPurchaseBenefit((GoldProduct)this.Product))
        {
            this.Product.AcquireSucceeded += this.GoldProductView_AcquireSucceeded;
            this.Acquire();
        }
    }

    protected override void OnAcquiringUnavailable()
    {
        throw new InvalidOperationException();
    }

	#endregion

	#region Private Methods

    private bool WasGoldPurchased
    {
        get
        {
            return GameContext.Game.Shop.WasGoldPurchased;
        }
    }

    private bool HasMultiplierProducts
    {
        get
        {
            return GameContext.Game.Shop.HasMultiplierProducts;
        }
    }

    private void GoldProductView_AcquireSucceeded(IProductAcquiring acquiredProduct)
    {
        this.Product.AcquireSucceeded -= this.GoldProductView_AcquireSucceeded;

        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.GetCollectResourceSFXKey(PlayerResourceType.Gold));
    }

	private void UpdateColor()
	{
		SetWidgetsColor(this.productBackground, Constants.Colors.PRODUCT_GREEN);
	}

	#endregion
}
