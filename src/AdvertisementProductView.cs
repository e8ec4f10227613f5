/*
 * Displays a shop product that rewards the player for watching an advert: it shows the product
 * description and a fixed "WatchAD" picture, and sorts itself among the other product views. When
 * acquiring is available, it first calls TryAdvertiseAdsGoldRewardBenefit with the basic ad reward
 * amount. It calls the ordinary Acquire flow only when that call returns false. This way the
 * advert purchase is started once, either by the multiplier offer or by Acquire, never by both.
 */
using System;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class AdvertisementProductView : ShopProductView
{
    [SerializeField]
    [Tooltip("Reference to the sprite, showing specific picture for the product.")]
    private UITexture productPicture;
    [Tooltip("Label, showing the information about what the player get buying this item.")]
    [SerializeField]
    private UILabel descriptionLabel;

    private bool HasMultiplierProducts
    {
        get { return GameContext.Game.Shop.HasMultiplierProducts; }
    }

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);
        descriptionLabel.text = product.Description;
        SetPictureForSprite(productPicture, "WatchAD");
    }

    public override int CompareTo(ShopProductView other)
    {
        if(other is GoldProductView) return 1;
        if(other is MultiplierProductView) return 1;
        if(other is PlayerResourceProductView) return -1;
        // The position relative to the social-network join view depends on shop state. When the
        // shop has multiplier products, this view sorts before it (-1); otherwise it sorts after
        // it (1).
        if(other is SocialNetworkGroupJoinProductView) return HasMultiplierProducts ? -1 : 1;
        return base.CompareTo(other);
    }

    public override bool CanShow(Type productType)
    {
        return productType == typeof(AdvertisementProduct);
    }

    protected override void OnAcquiringAvailable()
    {
        var gameConfigProvider = new GameConfigProvider();
        // The reward amount comes from the game config's basic ad reward and is cast to int before
        // it is passed to the multiplier offer.
        if (LazyPersistentSingleton<GoldMultiplierAdvertisement>.Instance.TryAdvertiseAdsGoldRewardBenefit((int)gameConfigProvider.GetAdRewardAmount(AdRewardName.basic)) == false)
        {
            // there is no multiplier, just show ad (avoid duplication Acquire process)
            Acquire();
        }
    }

    protected override void OnAcquiringUnavailable()
    {
        // This path is not expected for an advert product, so it only logs a warning and does
        // nothing else.
        Logger.LogWarning("Trying to execute OnAcquiringUnavailable method on Advertisement Shop Product that not makes sense.");
    }
}
