/*
 * Shop tile for a social network group-join product. It shows the product's picture sprite and
 * description, acquires directly on click, and treats an unavailable acquisition as an error. Its
 * CompareTo fixes where it sorts relative to the other product view kinds.
 */
using System;
using Dranera.PocketTroopers;
using UnityEngine;

public sealed class SocialNetworkGroupJoinProductView : ShopProductView
{
    [Tooltip("Label, representing description of a product.")]
    [SerializeField]
    private UILabel descriptionLabel;

    [SerializeField]
    [Tooltip("Sprite, showing the picture of the group to join.")]
    private UISprite groupPicture;

    private bool HasMultiplierProducts
    {
        get
        {
            return GameContext.Game.Shop.HasMultiplierProducts;
        }
    }

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        // The direct cast relies on base.Initialize, which has already thrown unless CanShow
        // accepted this exact type.
        var vkGroupJoinProduct = (SocialNetworkGroupJoinProduct)product;
        SetProductPicture(vkGroupJoinProduct.PictureName);

        descriptionLabel.text = product.Description;
    }

    public override int CompareTo(ShopProductView other)
    {
        // Sorts after gold and advertisement views when the shop has multiplier products, and
        // before them otherwise. It always sorts after multiplier views and before any view kind
        // not listed here.
        if(other is GoldProductView)
        {
            return HasMultiplierProducts ? 1 : -1;
        }

        if (other is AdvertisementProductView)
        {
            return HasMultiplierProducts ? 1 : -1;
        }

        if (other is MultiplierProductView)
        {
            return 1;
        }

        if(other is SocialNetworkGroupJoinProductView)
        {
            var thisProduct = (SocialNetworkGroupJoinProduct)Product;
            var otherProduct = (SocialNetworkGroupJoinProduct)other.Product;

            if(thisProduct.SocialNetworkName == otherProduct.SocialNetworkName)
            {
                return 0;
            }

            // Views of different networks put Facebook first: a Facebook view compared with
            // another network's view returns -1.
            return thisProduct.SocialNetworkName == SocialNetworkName.Facebook ? -1 : 1;
        }

        return -1;
    }

    public override bool CanShow(Type productType)
    {
        return productType == typeof(SocialNetworkGroupJoinProduct);
    }

    protected override void OnAcquiringAvailable()
    {
        Acquire();
    }

    protected override void OnAcquiringUnavailable()
    {
        // Acquisition is expected to always be possible for this product, so this case throws
        // instead of showing a dialog.
        throw new InvalidOperationException(string.Format("VK group joining cannot be unavailable, if it exists in the shop."));
    }

    private void SetProductPicture(string spriteName)
    {
        groupPicture.spriteName = spriteName;
        groupPicture.MakePixelPerfect();
    }
}
