/*
 * Renders a Price as a label plus an optional resource icon. A zero price shows a localized free
 * text with no icon. Any other price shows its formatted text, colored by whether the player's
 * resources can cover it, plus a resource icon unless it is a real currency price. The optional
 * layout is repositioned after either branch, so spacing follows the visible elements.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Dranera.PocketTroopers.ShopSystem.Information;
using Dranera.PocketTroopers.Common;
using Utils;
using Dranera.PocketTroopers;
using Component = UnityEngine.Component;
using Debug = UnityEngine.Debug;

public sealed class PriceView : MonoBehaviour
{
    [Tooltip("Label showing the price of the item.")]
    [SerializeField] UILabel priceLabel = null;
    [Tooltip("Sprite showing the resource the price is represented in.")]
    [SerializeField] UISprite priceIcon = null;
    [Tooltip("Object responsible for layout of UI elements, visualizing price.")]
    [OptionalProperty]
    [SerializeField] UILayout layout = null;
    [Tooltip("Size factor of the icon showing the resource the price is represented in.")]
    [SerializeField] float priceIconSizeFactor = 0.8f;
    [Tooltip("Color of the price label if player has enough resources to cover the price.")]
    [SerializeField] Color defaultPriceColor = Color.white;
    [Tooltip("Color of the price label if player does not have enough resources to cover the price.")]
    [SerializeField] Color notEnoughResourcePriceColor = Color.red;

    PlayerResources Resources
    {
        // Read on each call, so the label color reflects the player's resources at the moment
        // ShowPrice runs.
        get { return GameContext.Game.Player.Resources; }
    }

    public void ShowPrice(Price price)
    {
        if (price.IsZero)
        {
            ShowFree();
        }
        else
        {
            SetupPriceIcon(price);
            SetupPriceLabel(price);
        }
        UpdateLayout();
    }

    void ShowFree()
    {
        priceLabel.text = Loc.GetTranslation("PopupShop", "FreeProductPrice");
        priceLabel.color = defaultPriceColor;
        priceIcon.gameObject.SetActive(false);
    }

    void SetupPriceLabel(Price price)
    {
        priceLabel.text = price.Formatted;
        priceLabel.color = Resources.CanCoverPrice(price) ? defaultPriceColor : notEnoughResourcePriceColor;
    }

    void SetupPriceIcon(Price price)
    {
        if (priceIcon)
        {
            bool isRealCurrency = price.Type == PriceType.RealCurrency;
            // Real currency prices have no resource sprite, so the icon is hidden; other price
            // types are converted to a player resource type to choose the sprite.
            priceIcon.gameObject.SetActive(!isRealCurrency);
            if (!isRealCurrency)
            {
                SetSprite(price.Type.ToPlayerResourceType());
            }
        }
    }

    void SetSprite(PlayerResourceType resourceType)
    {
        priceIcon.SetSpritePicture(resourceType.GetSpriteName());
        priceIcon.SetWidgetScale(priceIconSizeFactor);
    }

    void UpdateLayout()
    {
        // The layout field is optional, so a missing one is skipped.
        if (layout)
        {
            layout.Reposition();
        }
    }
}
