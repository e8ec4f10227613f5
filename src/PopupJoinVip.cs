using System;
using Dranera.PocketTroopers.Barracks;
using Dranera.Unity.Common.Core;
using UnityEngine;

/// <summary>
/// Represents a pop-up for showing offers and congratulations relative to the VIP subscription.
/// </summary>
[Obsolete("Use ShopProductInfo pop-up instead.")]
public sealed class PopupJoinVip : Popup
{
    [SerializeField]
    private UIEventButton joinButton;

    [SerializeField]
    private UILabel buttonLabel;

    [SerializeField]
    private UILabel captionMessage;

    /// <summary>
    /// Cleared before it is invoked, so a second click cannot run the accept callback twice.
    /// </summary>
    private Action onAccept;

    /// <summary>
    /// Chooses what the join button does: open the shop for an offer, or hide and accept for
    /// congratulations.
    /// </summary>
    private bool isPopupOpenForOffer;

    protected override void Awake()
    {
        base.Awake();
        joinButton.Click += this.JoinButton_Click;
    }

    /// <summary>
    /// Setups the pop-up for showing an offer to subscribe to VIP, or congratulations upon gaining VIP status.
    /// </summary>
    /// <param name="isOffer">Set true for an offer to subscribe to VIP, or false for congratulations upon gaining VIP status.</param>
    /// <param name="onAccept">Callback that is invoked when the pop-up is accepted.</param>
    public void Setup(bool isOffer, Action onAccept = null)
    {
        this.onAccept = onAccept;

        if (isOffer)
        {
            this.ConfigurePopupForOffer();
        }
        else
        {
            this.ConfigurePopupForCongratulation();
        }
    }

    private void ConfigurePopupForOffer()
    {
        this.isPopupOpenForOffer = true;
        CloseButton.SetActive(true);
        CanBeHidedByFadePanel = true;
        buttonLabel.text = Loc.GetTranslation("PopupJoinVIP", "AcceptButtonText");
        SetCaption(Loc.GetTranslation("PopupJoinVIP", "Title"));
        captionMessage.text = Loc.GetTranslation("PopupJoinVIP", "TitleMessage");
    }

    private void ConfigurePopupForCongratulation()
    {
        this.isPopupOpenForOffer = false;
        CloseButton.SetActive(false);
        CanBeHidedByFadePanel = false;
        buttonLabel.text = Loc.GetTranslation("PopupJoinVIP", "CongratulationButtonText");
        SetCaption(Loc.GetTranslation("PopupJoinVIP", "CongratulationTitle"));
        captionMessage.text = Loc.GetTranslation("PopupJoinVIP", "CongratulationTitleMessage");
    }

    /// <summary>
    /// Handles the joinButton's click.
    /// </summary>
    private void JoinButton_Click()
    {
        if (this.isPopupOpenForOffer)
        {
            this.OpenVIPSubscriptionShop();
        }
        else
        {
            Hide();

            // The field is copied and cleared before the call, so a callback that calls Setup
            // again keeps the new callback.
            if (this.onAccept != null)
            {
                var onAccept = this.onAccept;
                this.onAccept = null;
                onAccept();
            }
        }
    }

    /// <summary>
    /// Displays the VIP subscription shop.
    /// </summary>
    private void OpenVIPSubscriptionShop()
    {
        PopupManager.ShowShop(ShopProductType.PowerUp);
    }
}
