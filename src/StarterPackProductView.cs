/*
 * Shop tile for the starter pack in-app purchase, showing a description and a picture. It is
 * sorted ahead of all other tile types and is equal only to another starter pack. Its info button,
 * wired in Awake, assembles pack details from the config and the player's revenue multiplier and
 * opens them in a popup. A buy tap starts the purchase immediately, and the first success plays
 * the chest collect effect at the tile's position, which relies on SetupCollectFXSystem having
 * supplied the effect system.
 */
using System;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class StarterPackProductView : InAppPurchaseProductView, IChestFXCollectable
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
    /// Set only through SetupCollectFXSystem, and used without a check in the success handler.
    /// </summary>
    private ShopChestCollectFXSystem collectFXSystem;

	#endregion

	#region Public Methods

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        StarterPackProduct starterPackProduct = (StarterPackProduct)product;

        this.descriptionLabel.text = product.Description;
        SetPictureForSprite(this.productPicture, starterPackProduct.PictureName);
    }

    public override int CompareTo(ShopProductView other)
    {
        if (other is StarterPackProductView)
        {
            return 0;
        }

        // Returns -1 against every other tile, which places starter packs first.
        return -1;
    }

    public override bool CanShow(Type productType)
    {
        return productType == typeof(StarterPackProduct);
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
        // The handler unsubscribes on success, so it listens for one successful purchase.
        this.Product.AcquireSucceeded += this.StarterPackView_AcquireSucceeded;
        this.Acquire();
    }

    protected override void OnAcquiringUnavailable()
    {
        // Reaching this path for an in-app product is treated as an error and throws.
        throw new InvalidOperationException();
    }

    private void StarterPackView_AcquireSucceeded(IProductAcquiring acquiredProduct)
    {
        this.Product.AcquireSucceeded -= this.StarterPackView_AcquireSucceeded;

        this.collectFXSystem.PlayCollectFX(this.transform.position, 1, ((StarterPackProduct)Product).PictureName);
    }

    private void InfoButton_Click()
    {
        StarterPackProductInfoAssembler assembler = new StarterPackProductInfoAssembler(new GameConfigProvider(), GameContext.Game.Player.RevenueMultiplier);
        ShopProductInfo info = assembler.GetStarterPackProductInfo((StarterPackProduct)this.Product);
        PopupManager.ShowProductInfo(info);
    }

	#endregion
}
