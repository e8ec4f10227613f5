/*
 * Keeps the top panel showing the player's gold, cash, skill points, name, rating, rank and VIP
 * badge in step with the Player model, and sends the panel's button taps to popups. Model and view
 * handlers are attached in OnEnable and removed in OnDisable. Start applies the serialized
 * visibility without animation and fills the view once. Show and Hide record visibility in
 * isVisible and drive the sliding transition. A successful login fills the whole view again.
 */
using Dranera.PocketTroopers.Common;
using System;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class TopPanelPresenter : Singleton<TopPanelPresenter>
{
    [SerializeField]
    [Tooltip("Top panel view.")]
    private TopPanelView topPanelView;

    [SerializeField]
    [Tooltip("Object providing logic to show/dismiss top panel on screen with sliding animation.")]
    private UITransition viewAnimation;

    [Tooltip("Value indicating whether the view is visible.")]
    [SerializeField]
    private bool isVisible = false;

    private UIPanel panel;
    private Player player;
    /// <summary>
    /// When false, the money and skill-point handlers return without touching the view.
    /// </summary>
    private bool isViewUpdatesEnabled = true;

    public bool IsVisible
    {
        get { return isVisible; }
    }

    public UIPanel ViewPanel
    {
        // Looks up the UIPanel on each read.
        get { return GetComponent<UIPanel>(); }
    }

    private AuthorizationController AuthorizationController
    {
        get
        {
            return GameContext.Game.AuthorizationController;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        this.player = GameContext.Game.Player;
        this.panel = GetComponent<UIPanel>();

        // Fails in Awake when the UIPanel is missing, rather than later in use.
        if (this.panel == null)
        {
            throw new MissingComponentException("Top panel presenter must have UIPanel component attached!");
        }
    }

    private void Start()
    {
        if (this.isVisible)
        {
            // Start applies the starting state without animation.
            this.Show(false);
        }
        else
        {
            this.Hide(false);
        }
        this.UpdateView();
    }

    private void OnDisable()
    {
        this.RemoveEventHandlers();
    }

    private void OnEnable()
    {
        // Unity runs Awake before OnEnable, so player is already set when the handlers are
        // attached here.
        this.AddEventHandlers();
    }

    public void Show(bool isAnimated)
    {
        this.isVisible = true;
        // The transition receives the negated flag, so Show(true) calls viewAnimation.Show(false).
        this.viewAnimation.Show(!isAnimated);
    }

    public void Hide(bool isAnimated)
    {
        this.isVisible = false;
        this.viewAnimation.Hide(!isAnimated);
    }

    public void SetEnableInput(bool enable)
    {
        this.topPanelView.SetEnableInput(enable);
    }

    public void UpdatePlayerVipBadge()
    {
        var vipSubscription = this.player.VipSubscription;
        // Strictly more than one day: with exactly 24 hours left this is false, and the view shows
        // the one-day-left badge.
        var isVipMoreThanOneDayLeft = vipSubscription.TimeRemaining > TimeSpan.FromDays(1);
        this.topPanelView.UpdatePlayerVipBadge(vipSubscription.IsActive, isVipMoreThanOneDayLeft);
    }

    private void AddEventHandlers()
    {
        this.topPanelView.SettingsButtonTap += this.TopPanelView_SettingsButtonTap;
        this.topPanelView.ResourceButtonTap += this.TopPanelView_ResourceButtonTap;
        this.topPanelView.PlayerInfoButtonTap += this.TopPanelView_PlayerInfoButtonTap;
        this.player.Resources.MoneyUpdated += this.Player_MoneyUpdated;
        this.player.Resources.SkillPointsUpdated += this.Player_SkillPointsUpdated;
        this.player.GameRatingUpdated += this.Player_GameRatingUpdated;
        this.player.Army.SoldierRecruited += this.Army_SoldierRecruited;
        this.player.VipSubscriptionChanged += this.Player_VipSubscriptionChanged;
        this.player.NameChanged += this.Player_NameChanged;
        this.AuthorizationController.LoginSucceeded += this.AuthorizationController_LoginSucceeded;
    }

    private void RemoveEventHandlers()
    {
        this.topPanelView.SettingsButtonTap -= this.TopPanelView_SettingsButtonTap;
        this.topPanelView.ResourceButtonTap -= this.TopPanelView_ResourceButtonTap;
        this.topPanelView.PlayerInfoButtonTap -= this.TopPanelView_PlayerInfoButtonTap;
        this.player.Resources.MoneyUpdated -= this.Player_MoneyUpdated;
        this.player.Resources.SkillPointsUpdated -= this.Player_SkillPointsUpdated;
        this.player.GameRatingUpdated -= this.Player_GameRatingUpdated;
        this.player.Army.SoldierRecruited -= this.Army_SoldierRecruited;
        this.player.VipSubscriptionChanged -= this.Player_VipSubscriptionChanged;
        this.player.NameChanged -= this.Player_NameChanged;
        this.AuthorizationController.LoginSucceeded -= this.AuthorizationController_LoginSucceeded;
    }

    /// <summary>
    /// Fills every value from the model without effects; it is called from Start and after login.
    /// </summary>
    private void UpdateView()
    {
        var configProvider = new GameConfigProvider();
        var rating = this.player.GameRating;
        // The rank is derived from the rating through a new GameConfigProvider on each call.
        var rank = configProvider.GetPlayerRank(rating);

        this.topPanelView.SetResourceValue(PlayerResourceType.Gold, this.player.Resources.Money.Real, false);
        this.topPanelView.SetResourceValue(PlayerResourceType.Cash, this.player.Resources.Money.Virtual, false);
        this.topPanelView.SetResourceValue(PlayerResourceType.SkillPoints, this.player.Resources.SkillPoints, false);

        this.topPanelView.UpdatePlayerStatusLabel(this.player.Name.Value, rating, rank);
        this.UpdatePlayerVipBadge();
    }

    private void UpdatePlayerStatusPlate()
    {
        var configProvider = new GameConfigProvider();
        var rating = this.player.GameRating;
        var rank = configProvider.GetPlayerRank(rating);
        this.topPanelView.UpdatePlayerStatusLabel(this.player.Name.Value, rating, rank);
    }

    private void Player_GameRatingUpdated()
    {
        this.UpdatePlayerStatusPlate();
    }

    private void Player_MoneyUpdated(MoneyEventArgs e)
    {
        if (!this.isViewUpdatesEnabled)
        {
            return;
        }

        // The balances come from the event arguments, not from the model, and are shown with
        // effects.
        var gold = e.RealMoneyBalance;
        var cash = e.VirtualMoneyBalance;

        this.topPanelView.SetResourceValue(PlayerResourceType.Gold, gold, true);
        this.topPanelView.SetResourceValue(PlayerResourceType.Cash, cash, true);
    }

    private void Player_SkillPointsUpdated()
    {
        if (!this.isViewUpdatesEnabled)
        {
            return;
        }
        this.topPanelView.SetResourceValue(PlayerResourceType.SkillPoints, this.player.Resources.SkillPoints, true);
    }

    private void Player_VipSubscriptionChanged(VipSubscriptionChangedEventArgs vipSubscriptionChangedEventArgs)
    {
        this.UpdatePlayerVipBadge();
    }

    private void Player_NameChanged()
    {
        this.UpdatePlayerStatusPlate();
    }

    private void TopPanelView_PlayerInfoButtonTap()
    {
        // Leaderboards open only while the current location is the military base.
        if (GameContext.Game.CurrentLocation is MilitaryBaseLocation)
        {
            PopupManager.ShowLeaderboards();
        }
    }

    private void TopPanelView_ResourceButtonTap(PlayerResourceType resourceType)
    {
        PopupManager.ShowShop(resourceType);
    }

    private void TopPanelView_SettingsButtonTap()
    {
        PopupManager.ShowSettings();
    }

    private void Army_SoldierRecruited(Soldier soldier)
    {
        // Turns the panel buttons back on once a soldier is recruited.
        this.topPanelView.SetEnableInput(true);
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        this.UpdateView();
    }
}
