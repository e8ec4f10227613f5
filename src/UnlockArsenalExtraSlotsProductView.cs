/*
 * Flipping shop tile for the product that unlocks extra arsenal slots. It shows the slot increase
 * as "+N" and a fixed picture. A click on the front side either asks for confirmation before
 * acquiring or, when resources cannot cover the price, offers to buy the missing resource and then
 * acquire. A click on the back side hides the info.
 */
using System;
using Dranera.PocketTroopers;
using UnityEngine;

public class UnlockArsenalExtraSlotsProductView : FlippingShopProductView
{
    [SerializeField]
    private UILabel parameterValueLabel;

    [SerializeField]
    [Tooltip("Reference to the sprite, showing specific picture for the product.")]
    private UITexture productPicture;

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);
        // CanShow already limits the type, but with this cast the label is simply left unchanged
        // if the cast fails.
        var arsenalSlotsProduct = product as UnlockArsenalExtraSlotsProduct;
        if(arsenalSlotsProduct != null)
        {
            // A ParameterValue of 2 shows "+2".
            parameterValueLabel.text = string.Format("+{0}", arsenalSlotsProduct.ParameterValue);
        }

        SetPictureForSprite(productPicture, "ArsenalExtraSlots");
    }

    public override int CompareTo(ShopProductView other)
    {
        // Returns 1 for any other view, including another view of this kind.
        return 1;
    }

    public override bool CanShow(Type productType)
    {
        return productType == typeof(UnlockArsenalExtraSlotsProduct);
    }

    protected override void OnAcquiringAvailable()
    {
        if(ViewFlipping.IsFrontSide)
        {
            string title = Loc.GetTranslation("PopupConfirm", "ArsenalExtraSlotsBuyTitle");
            string messageTemplate = Loc.GetTranslation("PopupConfirm", "ArsenalExtraSlotsBuyText");

            ShowAcquireConfirmationPopup(title, ConfirmPopupIcon.Alert, messageTemplate);
        }
        else
        {
            HideInfo();
        }
    }

    protected override void OnAcquiringUnavailable()
    {
        if(ViewFlipping.IsFrontSide)
        {
            // When the price can be covered but acquisition is still unavailable, the click does
            // nothing.
            if (!Resources.CanCoverPrice(Product.Price))
            {
                PopupManager.ShowCannotCoverPriceDialog(Product.Price, ResourceBuyAcceptedHandler);
            }
        }
        else
        {
            HideInfo();
        }
    }

    private void ResourceBuyAcceptedHandler(BuyResourceAcceptedEventArgs e)
    {
        var shop = GameContext.Game.Shop;
        ShopProduct resourceAquiringProduct = shop.GetResourceAqcuiringProduct(e.Resource, e.Amount);
        // The shop picks a product for the resource and amount given in the dialog's result, and
        // the binding pairs it with this view's Acquire.
        var binding = new ProductAcquiringBinding(resourceAquiringProduct, Acquire);
        binding.Execute();
    }
}
