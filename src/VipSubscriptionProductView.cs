/*
 * Flipping shop tile for a VIP subscription product. It shows a description, a fixed badge
 * picture, an info button and the subscription duration, with "+" in front when a subscription is
 * already active. UpdateView adds that duration text to the base refresh and then shows or hides
 * the discount indicator by whether a subscription is active. A click on the front side shows a
 * buy or extend confirmation, or, when the price cannot be covered, offers a resource purchase
 * that then acquires this product. A click on the back side hides the info. Sorting puts VIP views
 * before other views and orders them by price.
 */
using System;
using Dranera.PocketTroopers;
using UnityEngine;

public sealed class VipSubscriptionProductView : FlippingShopProductView
{
    private const string PICTURE_NAME = "VIPBadge";

    [SerializeField]
    [Tooltip("Label, representing the duration of the subscription, which can be acquired by the encapsulated shop product.")]
    private UILabel subscriptionDurationLabel;

    [Tooltip("Label, representing description of a product.")]
    [SerializeField]
    private UILabel descriptionLabel;

    [SerializeField]
    [Tooltip("Sprite, showing the picture of the group to join.")]
    private UITexture productPicture;

    [SerializeField]
    [Tooltip("Button which shows info about VIP subscription product.")]
    private UIEventButton infoButton;

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        descriptionLabel.text = product.Description;

        SetPictureForSprite(productPicture, PICTURE_NAME);
    }

    public override void UpdateView()
    {
        // The base refresh sets the discount label and indicator from DiscountValue.
        // UpdateCustomContent then sets the indicator again from IsVipSubscriptionActive. So a
        // discount of 0.1 with no active subscription leaves "-10%" in the label but the indicator
        // hidden.
        base.UpdateView();

        var vipSubscriptionProduct = (VipSubscriptionProduct)Product;
        UpdateCustomContent(vipSubscriptionProduct);
    }

    public override int CompareTo(ShopProductView other)
    {
        if(other is VipSubscriptionProductView)
        {
            return Product.Price.CompareTo(other.Product.Price);
        }

        // Returns -1 against any non-VIP view, so this view sorts ahead of it.
        return -1;
    }

    public override bool CanShow(Type productType)
    {
        return productType == typeof(VipSubscriptionProduct);
    }

    public override void EnableInfoButton()
    {
        // The base Initialize calls this, so the info button is shown after every initialization.
        infoButton.gameObject.SetActive(true);
    }

    public override void DisableInfoButton()
    {
        infoButton.gameObject.SetActive(false);
    }

    protected override void OnAcquiringAvailable()
    {
        if(ViewFlipping.IsFrontSide)
        {
            // The player's current subscription state picks the extend or buy keys for both the
            // title and the message.
            var isVipSubscriptionActive = GameContext.Game.Player.VipSubscription.IsActive;

            var title = Loc.GetTranslation("PopupConfirm",
                isVipSubscriptionActive ? "SubscriptionExtendTitle" : "SubscriptionBuyTitle");
            var messageTemplate = Loc.GetTranslation("PopupConfirm",
                isVipSubscriptionActive ? "SubscriptionExtendText" : "SubscriptionBuyText");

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
            // When the price can be covered but acquisition is unavailable, nothing happens.
            if(!Resources.CanCoverPrice(Product.Price))
            {
                PopupManager.ShowCannotCoverPriceDialog(Product.Price, ResourceBuyAcceptedHandler);
            }
        }
        else
        {
            HideInfo();
        }
    }

    protected override double GetDiscountValue()
    {
        // The direct cast relies on CanShow having limited Product to VipSubscriptionProduct.
        return ((VipSubscriptionProduct)Product).DiscountValue;
    }

    private void UpdateCustomContent(VipSubscriptionProduct vipSubscriptionProduct)
    {
        var timeIndicatorSign = string.Empty;
        SetDiscountEnabled(vipSubscriptionProduct.IsVipSubscriptionActive);

        if(vipSubscriptionProduct.IsVipSubscriptionActive)
        {
            timeIndicatorSign = "+";
        }

        // With an active subscription the label reads "+" followed by the short duration string;
        // otherwise it shows only the duration string.
        var shortTimeString = string.Format("{0}{1}", timeIndicatorSign, vipSubscriptionProduct.Duration.ToShortCoupleTimeComonentString(true));
        subscriptionDurationLabel.text = shortTimeString;
    }

    private void ResourceBuyAcceptedHandler(BuyResourceAcceptedEventArgs e)
    {
        var shop = GameContext.Game.Shop;
        // The shop picks a product for the resource and amount given in the dialog's result, and
        // the binding pairs it with this view's Acquire.
        ShopProduct resourceAquiringProduct = shop.GetResourceAqcuiringProduct(e.Resource, e.Amount);
        var binding = new ProductAcquiringBinding(resourceAquiringProduct, Acquire);
        binding.Execute();
    }
}
