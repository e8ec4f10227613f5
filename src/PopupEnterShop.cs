/*
 * Offer to enter the shop when the player lacks cash, gold or skill points. Setup fills the button
 * text, caption, message and icon for that resource. Accepting hides the offer, opens the shop for
 * the same resource and then raises ShopOpened with it.
 */
using System;
using UnityEngine;

public sealed class PopupEnterShop : Popup
{
    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UIEventButton acceptButton;

    [SerializeField]
    private UILabel textLabel;

    [SerializeField]
    private UILabel buttonTextLabel;

    private PlayerResourceType enterShopReason;

    public event Action<PlayerResourceType> ShopOpened;

    private void Start()
    {
        acceptButton.Click += AcceptButton_Click;
    }

    public void Setup(PlayerResourceType resource)
    {
        enterShopReason = resource;

        string buttonTextContent = Loc.GetTranslation("PopupConfirm", "DefaultEnterShopButton");
        buttonTextLabel.text = buttonTextContent;

        string title;

        // Any type other than Cash, Gold or SkillPoints throws here, after the button text is set
        // but before the caption and icon change.
        switch (resource)
        {
            case PlayerResourceType.Cash:
                title = Loc.GetTranslation("PopupConfirm", "NoCashTitle");
                textLabel.text = Loc.GetTranslation("PopupConfirm", "NoCashMessage");
                break;
            case PlayerResourceType.Gold:
                title = Loc.GetTranslation("PopupConfirm", "NoCoinsTitle");
                textLabel.text = Loc.GetTranslation("PopupConfirm", "NoCoinsMessage");
                break;
            case PlayerResourceType.SkillPoints:
                title = Loc.GetTranslation("PopupConfirm", "NoStarsTitle");
                textLabel.text = Loc.GetTranslation("PopupConfirm", "NoStarsMessage");
                break;
            default:
                throw new ArgumentException(string.Format("There is no type of resource {0}.", resource));
        }

        SetCaption(title);
        icon.spriteName = resource.GetSpriteName();
        icon.MakePixelPerfect();
        // Height is updated after the message and caption are filled, so the popup fits them.
        PopupResizer.UpdatePopupHeight();
    }

    private void AcceptButton_Click()
    {
        Hide();
        OpenShopPopup(enterShopReason);
        OnGoToShop(enterShopReason);
    }

    private void OnGoToShop(PlayerResourceType resourceType)
    {
        // Copying the delegate before the null check keeps the check and the call on the same
        // value.
        var handler = ShopOpened;
        if (handler != null)
        {
            handler(resourceType);
        }
    }

    private void OpenShopPopup(PlayerResourceType resourceType)
    {
        PopupManager.ShowShop(resourceType);
    }
}
