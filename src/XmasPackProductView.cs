/*
 * Shop tile for the Xmas pack in-app purchase, showing a description and a picture, and sorted
 * after starter packs and before every other tile type. Its info button, wired in Awake, builds
 * pack details from the config and the player's revenue multiplier and shows them in a popup. A
 * buy tap starts the purchase right away. The first success plays the chest collect effect at the
 * tile with the pack picture, so SetupCollectFXSystem must have been called before then.
 */
using System;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class XmasPackProductView : InAppPurchaseProductView, IChestFXCollectable
{
	#region Private Members

	[SerializeField]
	[Tooltip("Reference to the sprite, showing specific picture for the product.")]
	private UITexture productPicture;
	[SerializeField]
	[Tooltip("Label, showing the information about what the player get buying this item.")]
	private UILabel descriptionLabel;
	[SerializeField]
	[Tooltip("Button which shows info about the starter pack.")]
	private UIEventButton infoButton;
    /// <summary>
    /// Only SetupCollectFXSystem assigns this, and the success handler uses it without a check.
    /// </summary>
    private ShopChestCollectFXSystem collectFXSystem;

	#endregion

	#region Public Methods

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        XmasPackProduct xmasPackProduct = (XmasPackProduct)product;

        this.descriptionLabel.text = product.Description;
        SetPictureForSprite(this.productPicture, xmasPackProduct.PictureName);
    }

    public override int CompareTo(ShopProductView other)
    {
        if (other is XmasPackProductView)
        {
            // Equal to another Xmas pack, which leaves their order to the sort.
            return 0;
        }

        if (other is StarterPackProductView)
        {
            return 1;
        }

        return -1;
    }

    public override bool CanShow(Type productType)
    {
        return productType == typeof(XmasPackProduct);
    }

    public override void EnableInfoButton()
    {
        this.infoButton.gameObject.SetActive(true);
    }

    public override void DisableInfoButton()
    {
        this.infoButton.gameObject.SetActive(false);
    }

    public void SetupCollectFXSystem(ShopChestCollectFXSystem collectFXSystem)
    {
        this.collectFXSystem = collectFXSystem;
    }

	#endregion

	#region Private Methods

    private void Awake()
    {
        this.infoButton.Click += InfoButton_Click;
    }

    protected override void OnAcquiringAvailable()
    {
        // The handler detaches itself on the first success it receives.
        this.Product.AcquireSucceeded += this.XmasPackProductView_AcquireSucceeded;
        this.Acquire();
    }

    protected override void OnAcquiringUnavailable()
    {
        // Reaching this path for an in-app product is treated as an error and throws.
        throw new InvalidOperationException();
    }

    private void XmasPackProductView_AcquireSucceeded(IProductAcquiring acquiredProduct)
    {
        this.Product.AcquireSucceeded -= this.XmasPackProductView_AcquireSucceeded;

        // A count of 1 plays a single collect item from this tile's world position.
        this.collectFXSystem.PlayCollectFX(this.transform.position, 1, ((XmasPackProduct)Product).PictureName);
    }

    private void InfoButton_Click()
    {
        XmasPackProductInfoAssembler assembler = new XmasPackProductInfoAssembler(new GameConfigProvider(), GameContext.Game.Player.RevenueMultiplier);
        ShopProductInfo info = assembler.GetXmasPackProductInfo((XmasPackProduct)this.Product);
        PopupManager.ShowProductInfo(info);
    }

	#endregion
}
