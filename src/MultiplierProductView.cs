/*
 * Shop tile for gold multiplier products. It shows the description, the picture and a multiplier
 * caption, and sorts ahead of every other tile type, by price among its own kind. Its own info
 * button, wired in Awake, opens a generic info popup built from the product. A buy tap starts the
 * purchase at once, and the first success plays the gold collect sound, after which the handler
 * unsubscribes.
 */
using System;

using UnityEngine;

public sealed class MultiplierProductView : InAppPurchaseProductView
{
	#region Private Members

	[SerializeField]
	[Tooltip("Reference to the sprite, showing specific picture for the product.")]
	private UITexture productPicture;
	[SerializeField]
	[Tooltip("Label, showing the information about this item.")]
	private UILabel descriptionLabel;
	[SerializeField]
	[Tooltip("Label showing the information about multiplier value of this item.")]
    private UILabel multiplierValueLabel;
    [SerializeField]
    [Tooltip("Button which shows info about the gold multiplier.")]
    private UIEventButton infoButton;

	#endregion

	#region Public Methods

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        MultiplierProduct multiplierProduct = (MultiplierProduct)product;

        this.descriptionLabel.text = product.Description;
        // A MultiplierAmount of 3 renders as "3x".
        this.multiplierValueLabel.text = string.Format("{0}x", multiplierProduct.MultiplierAmount);
        SetPictureForSprite(this.productPicture, multiplierProduct.PictureName);
    }

    public override int CompareTo(ShopProductView other)
    {
        if (other is MultiplierProductView)
        {
            return this.Product.Price.CompareTo(other.Product.Price);
        }

        // Any tile that is not a multiplier gets -1, so multiplier tiles are placed first.
        return -1;
    }

    public override bool CanShow(Type productType)
    {
        return productType == typeof(MultiplierProduct);
    }

    public override void EnableInfoButton()
    {
        this.infoButton.gameObject.SetActive(true);
    }

    public override void DisableInfoButton()
    {
        this.infoButton.gameObject.SetActive(false);
    }

	#endregion

	#region Private Methods

    private void Awake()
    {
        this.infoButton.Click += InfoButton_Click;
    }

    protected override void OnAcquiringAvailable()
    {
        // The handler is subscribed right before Acquire so it catches this purchase, and it
        // removes itself on success.
        this.Product.AcquireSucceeded += this.MultiplierProductView_AcquireSucceeded;
        this.Acquire();
    }

    protected override void OnAcquiringUnavailable()
    {
        // Reaching this path for an in-app product is treated as an error and throws.
        throw new InvalidOperationException();
    }

    private void MultiplierProductView_AcquireSucceeded(IProductAcquiring acquiredProduct)
    {
        this.Product.AcquireSucceeded -= this.MultiplierProductView_AcquireSucceeded;

        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.GetCollectResourceSFXKey(PlayerResourceType.Gold));
    }

    private void InfoButton_Click()
    {
        GoldMultiplierProductInfoAssembler assembler = new GoldMultiplierProductInfoAssembler();
        ShopProductInfo info = assembler.GetGenericInfo((MultiplierProduct)this.Product);
        PopupManager.ShowProductInfo(info);
    }

	#endregion
}
