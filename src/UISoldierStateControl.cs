/*
 * Shows a soldier's state: a progress bar colored by state, a timer view, either an action or a
 * buy button, and the price to finish the current timer. SetSoldier picks the timer for the state
 * (the wound while healing with a real wound, the training timer while training, otherwise none),
 * sets up the view once, and shows the first progress and price. Update then refreshes progress
 * and price on every frame while the soldier is healing or training. The buttons raise ActionClick
 * with the current state; the buy button first checks the player's resources and can open a
 * purchase dialog whose purchase then raises ActionClick.
 */
using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Utils;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class UISoldierStateControl : MonoBehaviour
{
    /// <summary>
    /// Threshold used by IsPriceShouldBeUpdated when deciding whether a falling price is redrawn.
    /// </summary>
    private const int MINIMAL_PRICE_TO_SHOW = 1;

    [SerializeField]
    private UITransparentEventButton aboutButton;
    
    [SerializeField]
    private UIEventButton actionButton;
    
    [SerializeField]
    private UIEventButton buyButton;
    
    [SerializeField]
    private UISlider progress;
    
    [SerializeField]
    private UISprite actionButtonIcon;
    
    [SerializeField]
    private UISprite progressbarSprite;

    [SerializeField]
    private PriceView priceView;

    [SerializeField]
    private TimerView timerView;

    /// <summary>
    /// Read on every frame by Update and by each click handler, so it has to be set through
    /// SetSoldier before the control updates.
    /// </summary>
    private ISoldierStatusContainer soldier;
    /// <summary>
    /// Picked once in SetSoldier; Update checks the live state but keeps using this timer until
    /// SetSoldier is called again.
    /// </summary>
    private ICompletableTimer progressTimer;
    /// <summary>
    /// The last price passed to the price view, compared with each new price.
    /// </summary>
    private Price previousPrice;

    public event Action<SoldierState> ActionClick;

    private PlayerResources Resources
    {
        get
        {
            return GameContext.Game.Player.Resources;
        }
    }

    private bool IsNeedUpdateProgress
    {
        get
        {
            // Only in these two states does Update refresh progress and price.
            return soldier.State == SoldierState.Healing || soldier.State == SoldierState.Training;
        }
    }

    #region UnityMessages

    private void Start()
    {
        aboutButton.Click += AboutButton_Click;
        actionButton.Click += ActionButton_Click;
        buyButton.Click += BuyButton_Click;
        progress.gameObject.SetActive(true);
    }

    private void Update()
    {
        if (IsNeedUpdateProgress)
        {
            UpdateProgress();
            UpdatePrice();
        }
    }

    #endregion // UnityMessages

    #region Public

    public void SetSoldier(ISoldierStatusContainer soldier)
    {
        this.soldier = soldier;
        // The timer is set before InitializeView, UpdateProgress and UpdatePrice, because all
        // three read progressTimer.
        progressTimer = GetProgressTimer(soldier.State);
        InitializeView(soldier);
        UpdateProgress();
        UpdatePrice();
    }

    /// <summary>
    /// Gets sprite name of the action button icon depending on the soldier's state.
    /// </summary>
    /// <param name="state">Soldier's state</param>
    /// <returns>Sprite name of the action button icon</returns>
    private static string GetActionButtonSprite(SoldierState state)
    {
        switch (state)
        {
            case SoldierState.Ready:
                // Ready gives the plus icon; every other state gives the minus icon.
                return "IconPlus";

            default:
                return "IconMinus";
        }
    }
    
    #endregion // Public
    
    #region Children

    /// <summary>
    /// Gets progress timer info depending on the target timer.
    /// </summary>
    /// <param name="timer">Target timer</param>
    /// <returns>Progress timer info</returns>
    private ITimerDrawInfo GetProgressTimerDrawInfo(ICompletableTimer timer)
    {
        // The format is built from the current state, for example the wound name followed by "
        // {0}" while healing.
        string timerFormat = GetTimerCountdownFormat();

        if (timer == null)
        {
            string stateLabel = LocUtils.TrooperState.GetTrooperState(soldier.State);
            // With no timer, a zero lazy timer is drawn together with the state's localized label.
            return new TimerDrawInfo(LazyTimer.StartZero, TimeSpanStringFormat.ShortCoupleTimeComponent, timerFormat, stateLabel);
        }

        return new TimerDrawInfo(timer, TimeSpanStringFormat.ShortCoupleTimeComponent, timerFormat);
    }

    /// <summary>
    /// Gets progress timer depending on the soldier's state.
    /// </summary>
    /// <param name="state">Soldier's state</param>
    /// <returns>Progress timer</returns>
    private ICompletableTimer GetProgressTimer(SoldierState state)
    {
        switch (state)
        {
            case SoldierState.Healing:
                // Healing without a wound gives no timer, so the bar shows full and the price is
                // the default price.
                if (soldier.Wound.Name == WoundName.None)
                {
                    return null;
                }
                return soldier.Wound;

            case SoldierState.Training:
                return soldier.Training;

            default:
                return null;
        }
    }

    /// <summary>
    /// Gets color of the progress bar depending on the soldier's state.
    /// </summary>
    /// <param name="state">Soldier's state</param>
    /// <returns>Color for progress bar</returns>
    private Color GetProgressColor(SoldierState state)
    {
        // Only InSquad has its own color besides the two timed states; every other state is gray.
        switch (state)
        {
            case SoldierState.Healing:
                return Constants.Colors.RED;

            case SoldierState.Training:
                return Constants.Colors.BLUE;

            case SoldierState.InSquad:
                return Constants.Colors.GREEN;

            default:
                return Constants.Colors.GRAY;
        }
    }

    private bool IsProgressActive(SoldierState state)
    {
        return state == SoldierState.Healing || state == SoldierState.Training;
    }

    private string GetTimerCountdownFormat()
    {
        switch (soldier.State)
        {
            case SoldierState.Healing:
                {
                    return LocUtils.Wound.GetWoundName(soldier.Wound.Name) + " {0}";
                }

            case SoldierState.Training:
                {
                    return LocUtils.TrooperState.GetTrooperState(SoldierState.Training) + " {0}";
                }

            default:
                return "{0}";
        }
    }

    private void UpdatePrice()
    {
        Price currentPrice = GetPriceToComplete();

        if (IsPriceShouldBeUpdated(currentPrice))
        {
            previousPrice = currentPrice;
            priceView.ShowPrice(currentPrice);
        }
    }

    private bool IsPriceShouldBeUpdated(Price price)
    {
        // Redrawn when the amount changes and either the old amount was above 1 or the new one is
        // larger: 5 to 4 redraws, 0 to 3 redraws, but 1 to 0 keeps the 1 on screen.
        return previousPrice.Amount != price.Amount &&
               (previousPrice.Amount > MINIMAL_PRICE_TO_SHOW ||
                previousPrice.Amount < price.Amount);
    }

    /// <summary>
    /// Updates the progress of the active timer.
    /// </summary>
    private void UpdateProgress()
    {
        progress.value = GetTimerProgress();
    }

    private float GetTimerProgress()
    {
        if (progressTimer == null)
        {
            // With no timer the bar shows full.
            return 1f;
        }

        // The bar shows what is left: a timer Progress of 0.25 gives 0.75.
        return 1f - progressTimer.Progress;
    }

    /// <summary>
    /// Gets the price to complete the active timer.
    /// </summary>
    /// <returns>Price to complete the timer.</returns>
    private Price GetPriceToComplete()
    {
        if (progressTimer == null)
        {
            return default(Price);
        }

        return progressTimer.PriceToComplete;
    }

    /// <summary>
    /// Initializes state control.
    /// </summary>
    /// <param name="soldier">Soldier whose state is visualized.</param>
    private void InitializeView(ISoldierStatusContainer soldier)
    {
        bool isProgressActive = IsProgressActive(soldier.State);
        ITimerDrawInfo timerDrawInfo = GetProgressTimerDrawInfo(progressTimer);

        // The buy button is shown only while a timer runs; the action button is shown in every
        // other state.
        buyButton.gameObject.SetActive(isProgressActive);
        actionButton.gameObject.SetActive(!isProgressActive);
        actionButtonIcon.spriteName = GetActionButtonSprite(soldier.State);
        // Resized after the sprite change so the icon matches the new sprite's size.
        actionButtonIcon.MakePixelPerfect();
        progressbarSprite.color = GetProgressColor(soldier.State);
        timerView.Show(timerDrawInfo);
    }

    /// <summary>
    /// Provides logic execution on about button click.
    /// </summary>
    private void ShowAboutPopup(SoldierState state)
    {
        string name = LocUtils.TrooperState.GetTrooperState(state);
        string description = LocUtils.TrooperState.GetTrooperStateDescription(state);
        // An alert dialog with the state's name and description and the default confirm button; no
        // callback is passed.
        PopupManager.ShowActionConfirmationDialog(name, description, Loc.GetTranslation("PopupConfirm", "DefaultConfirmButton"), null, ConfirmPopupIcon.Alert, false);
    }

    /// <summary>
    /// Process buy resource popup response.
    /// </summary>
    private void ResourceBuyAcceptedHandler(BuyResourceAcceptedEventArgs e)
    {
        Shop shop = GameContext.Game.Shop;
        ShopProduct product = shop.GetResourceAqcuiringProduct(e.Resource, e.Amount);
        // Once the product is acquired, ActionClick is raised with the soldier's state at that
        // moment.
        ProductAcquiringBinding productAcquiring = new ProductAcquiringBinding(product, () =>
            {
                this.OnActionClick(this.soldier.State);
            });

        productAcquiring.Execute();
    }

    #endregion // Children

    #region Event’s behavior

    private void AboutButton_Click()
    {
        ShowAboutPopup(soldier.State);
    }

    private void ActionButton_Click()
    {
        OnActionClick(soldier.State);
    }

    private void BuyButton_Click()
    {
        // A missing timer gives a zero price. The buy button is only active in healing and
        // training states.
        Price priceToBuy = GetPriceToComplete();

        if (Resources.CanCoverPrice(priceToBuy))
        {
            OnActionClick(soldier.State);
        }
        else
        {
            // If the player accepts buying the missing resource, ResourceBuyAcceptedHandler runs
            // the purchase.
            PopupManager.ShowCannotCoverPriceDialog(priceToBuy, ResourceBuyAcceptedHandler);
        }
    }

    private void OnActionClick(SoldierState state)
    {
        // ActionClick has no default delegate, so it is copied and checked for null before being
        // raised.
        Action<SoldierState> handler = ActionClick;
        if (handler != null)
        {
            handler(state);
        }
    }
    
    #endregion // Event’s behavior
}
