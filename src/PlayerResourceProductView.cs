/*
 * Shop tile for buying player resources such as cash and skill points. It orders cash tiles before
 * other resource tiles, sorts by price within the same resource, and places itself after every
 * other tile type. A buy tap opens a localized confirmation popup whose title and icon depend on
 * the resource. A tap the player cannot afford opens the cannot-cover-price dialog without an
 * accept handler.
 */
using System;
using UnityEngine;

public sealed class PlayerResourceProductView : ShopProductView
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

        var resourceProduct = (PlayerResourceProduct)product;

        this.descriptionLabel.text = product.Description;
        SetPictureForSprite(this.productPicture, resourceProduct.PictureName);
    }

    public override void UpdateView()
    {
        base.UpdateView();
        this.UpdateColor();
    }

    public override int CompareTo(ShopProductView other)
    {
        if (other is PlayerResourceProductView)
        {
            PlayerResourceProduct thisProduct = (PlayerResourceProduct)this.Product;
            PlayerResourceProduct otherProduct = (PlayerResourceProduct)other.Product;

            if (thisProduct.Resource == otherProduct.Resource)
            {
                return thisProduct.Price.CompareTo(otherProduct.Price);
            }

            // When the resources differ, cash sorts first: cash against skill points gives -1, and
            // skill points against cash gives 1.
            return thisProduct.Resource == PlayerResourceType.Cash ? -1 : 1;
        }

        // Any tile that is not a resource tile gets 1, which places resource tiles last.
        return 1;
    }

    public override bool CanShow(Type productType)
    {
        return productType == typeof(PlayerResourceProduct);
    }

	#endregion

	#region Protected Methods

    protected override void OnAcquiringAvailable()
    {
        // These defaults remain for resources outside the switch, giving an empty title and the
        // alert icon.
        string titleText = string.Empty;
        ConfirmPopupIcon iconType = ConfirmPopupIcon.Alert;
        PlayerResourceProduct product = (PlayerResourceProduct)this.Product;
        switch (product.Resource)
        {
            case PlayerResourceType.Cash:
                titleText = Loc.GetTranslation("PopupConfirm", "BuyCashTitle");
                iconType = ConfirmPopupIcon.Cash;
                break;
            case PlayerResourceType.SkillPoints:
                titleText = Loc.GetTranslation("PopupConfirm", "BuyStarsTitle");
                iconType = ConfirmPopupIcon.SkillPoints;
                break;
        }

        string defaultMessage = Loc.GetTranslation("PopupConfirm", "DefaultBuyMessage");
        this.ShowAcquireConfirmationPopup(titleText, iconType, defaultMessage);
    }

    protected override void OnAcquiringUnavailable()
    {
        // No handler is passed for the dialog's accept step.
        PopupManager.ShowCannotCoverPriceDialog(this.Product.Price, null);
    }

	#endregion

	#region Private Methods

    private void UpdateColor()
    {
        // Called from UpdateView, so the color follows the product's resource on every refresh.
        PlayerResourceProduct resourceProduct = (PlayerResourceProduct)this.Product;
        this.SetBackgroundColor(resourceProduct.Resource);
    }

	private void SetBackgroundColor(PlayerResourceType resource)
	{
		switch (resource)
		{
			// Skill points get brown, while cash and any other resource fall through to blue.
			case PlayerResourceType.SkillPoints:
				SetWidgetsColor(this.productBackground, Constants.Colors.PRODUCT_BROWN);
				break;
			default:
				SetWidgetsColor(this.productBackground, Constants.Colors.PRODUCT_BLUE);
				break;
		}
	}

	#endregion
}
