/*
 * General confirmation dialog. Setup resets the result to No and fills the caption, icon, text and
 * yes button, optionally with a price, and the stored close callback receives the final result
 * once, when Hide runs. The yes button is subscribed in Show and unsubscribed in Hide. Clicking
 * yes confirms only when the player can cover the stored price; otherwise the dialog closes with
 * No and a shop offer for the price's resource opens.
 */
using System;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public class PopupConfirm : Popup
{
    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UILabel acceptLabel;

    [SerializeField]
    private UILabel textLabel;

    [SerializeField]
    private UIEventButton yesButton;

    [SerializeField]
    private UISprite yesButtonSprite;

    [SerializeField]
    private PriceView priceView;

    private PlayerResources resources;
    /// <summary>
    /// Close callback; it is cleared before it is invoked in Hide, so it runs at most once per
    /// Setup.
    /// </summary>
    private Action<DialogResult> dialogFinished;
    /// <summary>
    /// Reset to No in every Setup, so any close other than a confirmed yes reports No.
    /// </summary>
    private DialogResult dialogResult;
    private Price price;

    [SerializeField]
    private Color normalButtonColor = Color.green;

    [SerializeField]
    private Color cautionButtonColor = Color.red;

    protected override void Awake()
    {
        base.Awake();
        resources = GameContext.Game.Player.Resources;
    }

    public void Setup(string title, string text, string buttonText, Action<DialogResult> onClose, ConfirmPopupIcon popupIcon = ConfirmPopupIcon.Alert, bool isCautionPopup = false)
    {
        SetDialogResult(DialogResult.No);
        HidePrice();
        SetCaption(title);
        icon.spriteName = GetSpriteName(popupIcon);
        icon.MakePixelPerfect();
        dialogFinished = onClose;
        textLabel.text = text;
        acceptLabel.color = Color.white;
        // Default zero Gold price, so a plain confirmation's affordability check runs against a
        // zero price.
        price = new Price(PriceType.Gold, 0);

        // The price overload passes an empty text here; ShowPrice then turns the yes button back
        // on while its text label stays hidden.
        if (string.IsNullOrEmpty(buttonText))
        {
            acceptLabel.gameObject.SetActive(false);
            yesButton.gameObject.SetActive(false);
        }
        else
        {
            yesButton.gameObject.SetActive(true);
            acceptLabel.gameObject.SetActive(true);
            acceptLabel.text = buttonText;
        }

        SetButtonColor(isCautionPopup);
    }

    public void Setup(string title, string text, Price price, Action<DialogResult> onClose, ConfirmPopupIcon popupIcon = ConfirmPopupIcon.Alert, bool isCautionPopup = false)
    {
        Setup(title, text, string.Empty, onClose, popupIcon, isCautionPopup);
        this.price = price;
        ShowPrice(price);
        PopupResizer.UpdatePopupHeight();
    }

    public override void Show()
    {
        base.Show();
        yesButton.Click += YesButton_Click;
    }

    public override void Hide()
    {
        yesButton.Click -= YesButton_Click;

        // The callback is copied and the field nulled before invoking, so a Hide triggered from
        // inside the callback does not call it again.
        if (dialogFinished != null)
        {
            Action<DialogResult> onClose = dialogFinished;
            dialogFinished = null;
            onClose(dialogResult);
        }

        base.Hide();
    }

    /// <summary>
    /// Virtual so subclasses can replace the confirmation rule; this version gates confirmation on
    /// the stored price.
    /// </summary>
    protected virtual void YesButton_Click()
    {
        if (IsEnoughMoney())
        {
            Confirm();
            return;
        }

        // Hide runs first and reports No to the callback, before the shop offer opens.
        Hide();
        PopupManager.ShowEnterShopOffer(price.Type.ToPlayerResourceType());
    }

    protected void SetDialogResult(DialogResult result)
    {
        dialogResult = result;
    }

    private bool IsEnoughMoney()
    {
        return resources.CanCoverPrice(price);
    }

    private void SetButtonColor(bool isCaution)
    {
        Color buttonColor = isCaution ? cautionButtonColor : normalButtonColor;
        yesButtonSprite.color = buttonColor;
    }

    private string GetSpriteName(ConfirmPopupIcon resourceType)
    {
        switch (resourceType)
        {
            case ConfirmPopupIcon.Cash:
                return "IconVirtualMoney";
            case ConfirmPopupIcon.Gold:
                return "IconRealMoney";
            case ConfirmPopupIcon.SkillPoints:
                return "IconStar";
            case ConfirmPopupIcon.Alert:
            case ConfirmPopupIcon.Info:
                return "AlertPopupSign";
            default:
                throw new ArgumentException(string.Format("There is no typo of resource {0}.", resourceType));
        }
    }

    private void ShowPrice(Price price)
    {
        yesButton.gameObject.SetActive(true);
        priceView.gameObject.SetActive(true);
        priceView.ShowPrice(price);
    }

    private void HidePrice()
    {
        priceView.gameObject.SetActive(false);
    }

    private void Confirm()
    {
        SetDialogResult(DialogResult.Yes);
        Hide();
    }
}
