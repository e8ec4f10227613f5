/*
 * Offers to buy a given amount of cash or skill points. Setup fills the caption, icons, amount and
 * price, and stores a deferred purchase action that the yes button runs before hiding the popup.
 * The price comes from the game config using the player's rounded daily cash income, once for
 * display and again at click time. The purchase callback fires only when the player's resources
 * cover that price; otherwise the cannot-cover dialog opens. Only Cash and SkillPoints are
 * accepted, and any other type throws ArgumentException.
 */
using System;
using System.Globalization;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Common.Models;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class PopupBuyResource : Popup
{
    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UIEventButton yesButton;

    [SerializeField]
    private UILabel messageLabel;

    [SerializeField]
    private UISprite resourceIcon;

    [SerializeField]
    private UILabel resourceAmountLabel;

    [SerializeField]
    private PriceView priceView;

    private Action onBuyResourceAccepted;

    /// <summary>
    /// Daily cash income rounded with Mathf.Round, which rounds halves to the even integer: 1234.6
    /// gives 1235, and 1234.5 gives 1234.
    /// </summary>
    private int DayIncomeCash
    {
        get
        {
            var dayIncomeCash = GameContext.Game.Player.StrongBox.DayIncomeCash;
            return (int)Mathf.Round((float)dayIncomeCash);
        }
    }

    private GameConfigProvider cfg;
    private PlayerResources resources;

    /// <summary>
    /// Caches the player's resources and a config provider, and subscribes the yes button once for
    /// the popup's lifetime.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        resources = GameContext.Game.Player.Resources;
        cfg = new GameConfigProvider();
        yesButton.Click += YesButton_Click;
    }

    public void Setup(PlayerResourceType resource, int amount, Action<BuyResourceAcceptedEventArgs> onBuyResourceAccepted)
    {
        // Captures resource, amount and callback in a closure, so the price check runs with those
        // values when yes is clicked, not now.
        this.onBuyResourceAccepted = () => BuyResourceAcceptedHandler(resource, amount, onBuyResourceAccepted);

        var title = GetTitle(resource);
        SetMessage(resource, amount);
        SetPrice(resource, amount);
        SetCaption(title);
        SetupResourceIcon(icon, resource);
        // Height is recomputed after the message and price are filled, so the popup fits its new
        // contents.
        PopupResizer.UpdatePopupHeight();
    }

    public override void Show()
    {
        base.Show();
        RepositionContents();
    }

    private void SetMessage(PlayerResourceType resource, int amount)
    {
        var message = GetMessageFormattedString(resource);
        SetupResourceIcon(resourceIcon, resource);
        messageLabel.text = message;
        resourceAmountLabel.text = FormatNumberWithDelimiters.GetFormatedLongInteger(amount, ',', 3).ToString(CultureInfo.InvariantCulture);
    }

    private string GetMessageFormattedString(PlayerResourceType resource)
    {
        switch (resource)
        {
            case PlayerResourceType.Cash:
                return Loc.GetTranslation("PopupConfirm", "RefillCashMessage");
            case PlayerResourceType.SkillPoints:
                return Loc.GetTranslation("PopupConfirm", "RefillSkillPointsMessage");
            default:
                throw new ArgumentException(string.Format("It's not allowed to buy resource of type {0}, using pop-up {1}!", resource, GetType().Name));
        }
    }

    private void RepositionContents()
    {
        // Passing true includes tables on inactive children, so every table under the popup is
        // laid out again.
        UITable[] tables = GetComponentsInChildren<UITable>(true);
        foreach (UITable table in tables)
        {
            table.Reposition();
        }
    }

    private void BuyResourceAcceptedHandler(PlayerResourceType resource, int amount, Action<BuyResourceAcceptedEventArgs> onBuyResourceAccepted)
    {
        // The price is recomputed here rather than reused from SetPrice, so it reflects the daily
        // income at click time.
        Money resourcePrice = cfg.GetResourcePrice(resource, amount, DayIncomeCash);
        var price = Price.FromMoney(resourcePrice);
        if (resources.CanCoverPrice(price))
        {
            var args = new BuyResourceAcceptedEventArgs(resource, amount);
            onBuyResourceAccepted(args);
            return;
        }

        // When resources fall short the callback is skipped; YesButton_Click still hides this
        // popup afterwards.
        PopupManager.ShowCannotCoverPriceDialog(price);
    }

    private void SetPrice(PlayerResourceType resource, int amount)
    {
        Money money = cfg.GetResourcePrice(resource, amount, DayIncomeCash);
        priceView.ShowPrice(Price.FromMoney(money));
    }
    
    private void SetupResourceIcon(UISprite sprite, PlayerResourceType resource)
    {
        sprite.spriteName = resource.GetSpriteName();
        sprite.MakePixelPerfect();
    }

    private void YesButton_Click()
    {
        // This is null until Setup has run, so a click before Setup only hides the popup.
        if (onBuyResourceAccepted != null)
        {
            onBuyResourceAccepted();
        }

        Hide();
    }

    private string GetTitle(PlayerResourceType resource)
    {
        string title;
        switch (resource)
        {
            case PlayerResourceType.Cash:
                title = Loc.GetTranslation("PopupConfirm", "NoCashTitle");
                break;
            case PlayerResourceType.SkillPoints:
                title = Loc.GetTranslation("PopupConfirm", "NoStarsTitle");
                break;
            default:
                throw new ArgumentException(string.Format("It's not allowed to buy resource of type {0}, using pop-up {1}!", resource, GetType().Name));
        }

        return title;
    }
}
