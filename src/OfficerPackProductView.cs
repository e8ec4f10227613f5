/*
 * Shop tile for officer pack purchases, showing a description and a picture, and placed after
 * starter packs and before all other tile types. Its info button, wired in Awake, builds pack
 * details from the config provider and the player's revenue multiplier and shows them in a popup.
 * A buy tap starts the purchase immediately. The first success plays the chest collect effect at
 * the tile's position with the pack picture, so SetupCollectFXSystem must have been called before
 * then.
 */
using System;
using UnityEngine;
using Dranera.PocketTroopers;

public class OfficerPackProductView : InAppPurchaseProductView, IChestFXCollectable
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
    /// Assigned only through SetupCollectFXSystem, and the success handler uses it without a null
    /// check.
    /// </summary>
    private ShopChestCollectFXSystem collectFXSystem;

	#endregion

	#region Public Methods

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        OfficerPackProduct officerPackProduct = (OfficerPackProduct)product;

        this.descriptionLabel.text = product.Description;
        SetPictureForSprite(this.productPicture, officerPackProduct.PictureName);
    }

    public override int CompareTo(ShopProductView other)
    {
        if (other is OfficerPackProductView)
        {
            // Two officer packs compare equal, so their relative order is left to the sort.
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
        return productType == typeof(OfficerPackProduct);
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
        // The handler removes itself on success, so it reacts to one successful purchase.
        this.Product.AcquireSucceeded += this.OfficerPackProductView_AcquireSucceeded;
        this.Acquire();
    }

    protected override void OnAcquiringUnavailable()
    {
        throw new InvalidOperationException();
    }

    private void OfficerPackProductView_AcquireSucceeded(IProductAcquiring acquiredProduct)
    {
        this.Product.AcquireSucceeded -= this.OfficerPackProductView_AcquireSucceeded;

        // A count of 1 plays a single collect item from this tile's world position.
        this.collectFXSystem.PlayCollectFX(this.transform.position, 1, ((OfficerPackProduct)Product).PictureName);
    }

    private void InfoButton_Click()
    {
        OfficerPackProductInfoAssembler assembler = new OfficerPackProductInfoAssembler(new GameConfigProvider(), GameContext.Game.Player.RevenueMultiplier);
        ShopProductInfo info = assembler.GetOfficerPackProductInfo((OfficerPackProduct)this.Product);
        PopupManager.ShowProductInfo(info);
    }

	#endregion
}
