/*
 * Runs the wave-preparation phase of a battle. Its main tasks are switching preparation modes,
 * selling consumable refills, opening friends help, and handing control to the battle once
 * preparation ends by a Fight tap or by timeout. Start binds the view's events once. Enable and
 * Disable add and remove the game, social, battle and scene subscriptions around each preparation
 * phase. Ending preparation goes through TryContinueBattle, which may wait for SoldiersArranged,
 * then ContinueBattle, which tweens the camera and calls battle.ContinueBattle.
 * Battle_SimulationInfoReceived then starts the visualization. Two flags carry state between the
 * event handlers: isWaitingForBattleStart and connectRequestSended.
 */
using System;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Networking.Data;
using UnityEngine;

public sealed class BattleSetupPresenter : MonoBehaviour
{
    /// <summary>
    /// Base camera tween length in seconds; GetCameraMovingTime divides it by the visualizer speed
    /// multiplier.
    /// </summary>
    private const float RESET_CAMERA_TIME = 2f;

    [SerializeField]
    private BattleSetupView view;

    private Battle battle;

    private BattleSquadPreparation battlePreparation;

    private IBattleSquadConsumableActions consumables;

    /// <summary>
    /// Set once continuing is requested. Cleared in ContinueBattle, so SoldiersArranged continues
    /// the battle at most once per request.
    /// </summary>
    private bool isWaitingForBattleStart;

    private BattleLocation location;

    /// <summary>
    /// True while a single-network connect started here is pending. It blocks a second request and
    /// makes the connect result handlers react only to this request.
    /// </summary>
    private bool connectRequestSended;

    private Game Game
    {
        get { return GameContext.Game; }
    }

    private Player Player
    {
        get { return this.Game.Player; }
    }

    private SocialConnections SocialConnections
    {
        get { return this.Game.Player.SocialConnections; }
    }

    private BattleCameraTweenTransform BattleCameraTweenTransform
    {
        get { return Singleton<BattleCameraTweenTransform>.Instance; }
    }

    private BattleVisualizer BattleVisualizer
    {
        get { return Singleton<BattleVisualizer>.Instance; }
    }

    private BattleCameraManager CameraManager
    {
        get { return Singleton<BattleCameraManager>.Instance; }
    }

    private Grid Grid
    {
        get { return Singleton<Grid>.Instance; }
    }

    private bool IsBattlePreparationActive
    {
        get { return ScreensController.CurrentScreen is BattleSetupScreen; }
    }

    private BattlePreparationModesManager ModesManager
    {
        get { return Singleton<BattlePreparationModesManager>.Instance; }
    }

    private MenuScreensController ScreensController
    {
        get { return Singleton<MenuScreensController>.Instance; }
    }

    private SoldierSelector SoldierSelector
    {
        get { return Singleton<SoldierSelector>.Instance; }
    }

    /// <summary>
    /// The cast throws if the current location is not a BattleLocation. The references cached here
    /// are used by every subscription helper, so Awake must have run before Enable or OnDisable.
    /// </summary>
    private void Awake()
    {
        this.location = (BattleLocation)this.Game.CurrentLocation;
        this.battle = this.location.Battle;
        this.battlePreparation = this.battle.BattleSquadPreparation;
        this.consumables = this.battle.PlayerSquad;
    }

    /// <summary>
    /// Only the static subscriptions are removed here; scene subscriptions are removed only by
    /// Disable.
    /// </summary>
    private void OnDisable()
    {
        RemoveStaticEventHandlers();
    }

    /// <summary>
    /// View subscriptions are made once and are not removed anywhere in this class.
    /// </summary>
    private void Start()
    {
        view.ItemSelected += View_ItemSelected;
        view.BackButtonTapped += View_HomeButtonTapped;
        view.FightButtonTapped += View_FightButtonTapped;
        view.FriendsHelpRequested += View_FriendsHelpRequested;

        InitializePreparation();
    }

    public void Disable()
    {
        this.ModesManager.DeactivateBattleWavePreparation();

        RemoveStaticEventHandlers();
        RemoveSceneEventHandlers();
    }

    /// <summary>
    /// Subscriptions come first so that the ModeSwitched raised by SwitchToMode inside
    /// SetupModesManager already reaches view.SetMode. Each Enable without a matching Disable adds
    /// the handlers again, making them run once per subscription.
    /// </summary>
    public void Enable()
    {
        AddStaticEventHandlers();
        AddSceneEventHandlers();

        ShowView();

        SetupModesManager();
    }

    public void ShowLeaveConfirmationPopup()
    {
        var message = Loc.GetTranslation("PopupConfirm", "LeaveBattleMessage");
        var title = Loc.GetTranslation("PopupConfirm", "LeaveBattleTitle");
        var yesButtonText = Loc.GetTranslation("PopupConfirm", "YesButton");
        var noButtonText = Loc.GetTranslation("PopupConfirm", "NoButton");

        // Disable runs before LeaveBattle so no handler of this presenter reacts to events raised
        // while leaving.
        var acceptOption = new PopupOptionInfo(
            yesButtonText, Constants.Colors.GREEN_BUTTON, 
            () => 
            {
                Disable();
                location.LeaveBattle(); 
            });

        var declineOption = new PopupOptionInfo(noButtonText, Constants.Colors.RED);

        PopupManager.ShowOptions(title, message, acceptOption, declineOption);
    }

    private void AddSceneEventHandlers()
    {
        BattleVisualizer.SoldiersArranged += BattleVisualizer_SoldiersArranged;
        this.ModesManager.ModeSwitched += BattlePreparationModesManager_ModeSwitched;
    }

    private void RemoveSceneEventHandlers()
    {
        BattleVisualizer.SoldiersArranged -= BattleVisualizer_SoldiersArranged;
        this.ModesManager.ModeSwitched -= BattlePreparationModesManager_ModeSwitched;
    }

    private void AddStaticEventHandlers()
    {
        this.Game.AuthorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
        this.SocialConnections.ConnectSucceeded += SocialConnections_ConnectSucceeded;
        this.SocialConnections.ConnectFailed += SocialConnections_ConnectFailed;
        this.battle.SimulationInfoReceived += Battle_SimulationInfoReceived;
        this.battle.BattleFlowDesynchronized += Battle_BattleFlowDesynchronized;
        this.battlePreparation.PreparationTimeElapsed += BattlePreparation_PreparationTimeElapsed;
    }

    private void RemoveStaticEventHandlers()
    {
        this.Game.AuthorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
        this.SocialConnections.ConnectSucceeded -= SocialConnections_ConnectSucceeded;
        this.SocialConnections.ConnectFailed -= SocialConnections_ConnectFailed;
        this.battle.SimulationInfoReceived -= Battle_SimulationInfoReceived;
        this.battle.BattleFlowDesynchronized -= Battle_BattleFlowDesynchronized;
        this.battlePreparation.PreparationTimeElapsed -= BattlePreparation_PreparationTimeElapsed;
    }

    /// <summary>
    /// Activation precedes the switch so the default mode is applied inside an active preparation
    /// phase.
    /// </summary>
    private void SetupModesManager()
    {
        this.ModesManager.ActivateBattleWavePreparation();
        var mode = this.ModesManager.DefaultMode;
        this.ModesManager.SwitchToMode(mode);
    }

    private void ShowView()
    {
        view.SetTimer(battlePreparation.Timer);
        view.SetCurrentWave(this.battle.CurrentWave);
        view.SetAvailablePreparationModes(this.ModesManager.AvailableModes);
        view.SetEnabledInput(true);
        view.Show();
    }

    private void StartBattle()
    {
        BattleVisualizer.StartBattle(this.battle.CurrentSimulationInfo, this.battle.IsLastOrSingleBattle);
    }

    /// <summary>
    /// The view is hidden only if the setup screen is still current. If soldiers are not being
    /// arranged, the HUD is shown for the camera time and the battle continues now. Otherwise the
    /// HUD has no duration and continuing waits for BattleVisualizer_SoldiersArranged, which checks
    /// isWaitingForBattleStart.
    /// </summary>
    private void TryContinueBattle()
    {
        this.ModesManager.DeactivateBattleWavePreparation();

        if (IsBattlePreparationActive)
        {
            view.Hide();
        }

        isWaitingForBattleStart = true;

        if (!this.BattleVisualizer.IsSoldiersArrangementInProgress)
        {
            PersistentGenericSingleton<ProgressHUD>.Instance.Show(GetCameraMovingTime());
            ContinueBattle();
        }
        else
        {
            PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        }
    }

    /// <summary>
    /// TweenFinished is subscribed before the tween starts so its completion is not missed. Input
    /// is disabled before battle.ContinueBattle, whose result later arrives as
    /// SimulationInfoReceived.
    /// </summary>
    private void ContinueBattle()
    {
        BattleCameraTweenTransform.TweenFinished += CameraTweener_TweenFinished;
        BattleCameraTweenTransform.TweenCameraToBattleInitialState(GetCameraMovingTime());
        isWaitingForBattleStart = false;
        view.SetEnabledInput(false);
        this.battle.ContinueBattle();
    }

    /// <summary>
    /// Returns null for modes without a consumable, such as AttackSettings. View_ItemSelected
    /// treats null as always selectable, while RefillConsumable and RefillConsumableForMode expect
    /// a non-null result.
    /// </summary>
    private BattlePreparationConsumableAction GetConsumable(BattlePreparationMode mode)
    {
        switch (mode)
        {
            case BattlePreparationMode.Healing:
                return this.consumables.HealingConsumableAction;
            case BattlePreparationMode.Reanimation:
                return this.consumables.ResurrectionConsumableAction;
            case BattlePreparationMode.AirStrike:
                return this.consumables.AirStrikeConsumableAction;
        }

        return null;
    }

    /// <summary>
    /// Returns 0 and logs when the visualizer is missing, so the HUD and tween get zero duration.
    /// Otherwise, with a speed multiplier of 4, the result is 2 / 4 = 0.5 seconds.
    /// </summary>
    private float GetCameraMovingTime()
    {
        if (BattleVisualizer == null)
        {
            Logger.LogError(string.Format("The BattleVisualizer is null. Location - {0}", 
                this.Game.CurrentLocation.GetType().Name), "CONTROLLERS");
            return 0f;
        }

        return RESET_CAMERA_TIME/BattleVisualizer.SpeedUpMultiplier;
    }

    /// <summary>
    /// Each of the three consumable modes has its own red hint; any other mode shows nothing.
    /// </summary>
    private static void ShowModeUnavailableHint(BattlePreparationMode mode)
    {
        switch (mode)
        {
            case BattlePreparationMode.AirStrike:
                Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "Hint25"), Color.red);
                break;

            case BattlePreparationMode.Reanimation:
                Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "Hint24"), Color.red);
                break;

            case BattlePreparationMode.Healing:
                Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "Hint23"), Color.red);
                break;
        }
    }

    /// <summary>
    /// Throws for modes without a consumable. It is only reached from the refill offer, which
    /// exists only when GetConsumable returned a consumable for one of these three modes.
    /// </summary>
    private string GetConsumableTranslation(BattlePreparationMode mode)
    {
        switch (mode)
        {
            case BattlePreparationMode.Healing:
                return Loc.GetTranslation("Battle", "AidKits");

            case BattlePreparationMode.Reanimation:
                return Loc.GetTranslation("Battle", "ReanimationUnits");

            case BattlePreparationMode.AirStrike:
                return Loc.GetTranslation("Battle", "AirStrikes");
        }

        throw new ArgumentException(string.Concat("There is no consumable for a battle preparation mode ", mode));
    }

    /// <summary>
    /// The selector is given the grid before the view is built for the player squad.
    /// </summary>
    private void InitializePreparation()
    {
        this.SoldierSelector.Initialize(this.Grid);

        view.SetTimer(this.battlePreparation.Timer);
        view.InitializeProgressView(this.battle.CurrentWave, this.battle.WavesCount);
        view.Initialize(this.battle.PlayerSquad);
    }

    /// <summary>
    /// Only OK acts. Affordability is checked when the popup closes, not when it opens. If the
    /// price cannot be covered, the shortage dialog's accept path buys resources through
    /// ResourceBuyAcceptedHandler, which then refills.
    /// </summary>
    private void OnRefillConsumablePopupClose(DialogResult result, BattlePreparationMode mode, BattlePreparationConsumableAction consumable)
    {
        if (result == DialogResult.OK)
        {
            if (this.Player.Resources.CanCoverPrice(consumable.RefillPrice))
            {
                RefillConsumable(mode);
            }
            else
            {
                PopupManager.ShowCannotCoverPriceDialog(consumable.RefillPrice, e => ResourceBuyAcceptedHandler(e, mode));
            }
        }
    }

    /// <summary>
    /// The price is paid before the refill. The final SwitchToMode selects the just-refilled mode,
    /// so one tap on an empty consumable ends with it active.
    /// </summary>
    private void RefillConsumable(BattlePreparationMode mode)
    {
        var consumable = GetConsumable(mode);
        AnalyticLogger.LogInBattleSkillRefresh(mode);
        this.Player.Resources.PayPrice(consumable.RefillPrice);
        RefillConsumableForMode(mode);
        this.ModesManager.SwitchToMode(mode);
    }

    /// <summary>
    /// Logs the coins spent under the mode's reason and calls the matching refill on the
    /// preparation; any other mode does nothing.
    /// </summary>
    private void RefillConsumableForMode(BattlePreparationMode mode) {
        var consumable = this.GetConsumable(mode);
        var amount = (int) consumable.RefillPrice.Amount;
        switch (mode)
        {
            case BattlePreparationMode.Healing:
                AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.HealingRefresh, amount);
                this.battlePreparation.RefillBattleHealings();
                break;

            case BattlePreparationMode.Reanimation:
                AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.ReanimationRefresh, amount);
                this.battlePreparation.RefillBattleResurrections();
                break;

            case BattlePreparationMode.AirStrike:
                AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.AirStrikeRefresh, amount);
                this.battlePreparation.RefillBattleAirStrikes();
                break;
        }
    }

    /// <summary>
    /// Buys the product that supplies the missing resource and uses RefillConsumable as the
    /// completion callback, which then pays the full refill price itself.
    /// </summary>
    private void ResourceBuyAcceptedHandler (BuyResourceAcceptedEventArgs e, BattlePreparationMode mode)
    {
        var shop = GameContext.Game.Shop;
        var product = shop.GetResourceAqcuiringProduct(e.Resource, e.Amount);
        var acquiring = new ProductAcquiringBinding(product, () => RefillConsumable(mode));
        acquiring.Execute();
    }

    /// <summary>
    /// The localized message takes the consumable name as {0} and the refill amount as {1}.
    /// </summary>
    private void ShowRefillConsumableProposition(BattlePreparationMode mode, BattlePreparationConsumableAction consumable)
    {
        const bool PremiumPrice = false;

        var title = Loc.GetTranslation("PopupConfirm", "RefillConsumableTitle");
        var message = Loc.GetTranslation("PopupConfirm", "RefillConsumableMessage");
        var consumableName = GetConsumableTranslation(mode);
        var formattedMessage = string.Format(message, consumableName, consumable.RefillPrice.Amount);
        Action<DialogResult> action = result => OnRefillConsumablePopupClose(result, mode, consumable);

        PopupManager.ShowPriceConfirmationDialog(title, formattedMessage, consumable.RefillPrice, action, 
            ConfirmPopupIcon.Alert, PremiumPrice);
    }

    /// <summary>
    /// After a login whose profile holds a preparing state while the setup screen is current,
    /// preparation is rebuilt. Removing the pending TweenFinished handler stops an earlier battle
    /// tween from switching the camera to auto-focus, and the camera returns to the preparation
    /// view over one second. The HUD is hidden in every case.
    /// </summary>
    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        if (e.ProfileData.BattlePreparingStateData != null && IsBattlePreparationActive)
        {
            var mode = this.ModesManager.DefaultMode;
            this.ModesManager.ActivateBattleWavePreparation();
            this.ModesManager.SwitchToMode(mode);
            BattleCameraTweenTransform.TweenFinished -= CameraTweener_TweenFinished;
            BattleCameraTweenTransform.TweenCameraToPreparationPhase(1f, false);
            CameraManager.SetCameraControllingState(BattleCameraManager.CameraControllingState.Static);

            view.Initialize(this.battle.PlayerSquad);
            view.SetAvailablePreparationModes(this.ModesManager.AvailableModes);
            view.SetEnabledInput(true);
            view.Show();
        }

        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }

    /// <summary>
    /// Ignores connects not started by View_FriendsHelpRequested.
    /// </summary>
    private void SocialConnections_ConnectSucceeded()
    {
        if (connectRequestSended)
        {
            PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
            connectRequestSended = false;
            ScreensController.ShowScreen<FriendsHelpScreen>();
        }
    }

    private void SocialConnections_ConnectFailed()
    {
        if (connectRequestSended)
        {
            PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
            connectRequestSended = false;
        }
    }

    /// <summary>
    /// With a network already connected, the screen opens at once. With exactly one network, it
    /// connects, and the screen opens from SocialConnections_ConnectSucceeded. With several
    /// networks, a selection popup opens the screen on success. A pending request makes repeated
    /// taps do nothing.
    /// </summary>
    private void View_FriendsHelpRequested()
    {
        if (this.SocialConnections.HasConnectedSocialNetworks)
        {
            Singleton<MenuScreensController>.Instance.ShowScreen<FriendsHelpScreen>();
        }
        else if (!connectRequestSended)
        {
            if (this.SocialConnections.Count() == 1)
            {
                var connection = this.SocialConnections.First();
                
                PersistentGenericSingleton<ProgressHUD>.Instance.Show();
                connectRequestSended = true;
                connection.Connect();
            }
            else
            {
                PopupManager.ShowNotConnectedSocialNetworksSelection(isSuccessfulConnect =>
                {
                    if (isSuccessfulConnect)
                    {
                        Singleton<MenuScreensController>.Instance.ShowScreen<FriendsHelpScreen>();
                    }
                });
            }
        }
    }

    private void BattlePreparationModesManager_ModeSwitched(IBattlePreparationMode mode)
    {
        view.SetMode(mode);
    }

    /// <summary>
    /// Open popups and the HUD are closed first, then preparation ends exactly as a Fight tap
    /// would.
    /// </summary>
    private void BattlePreparation_PreparationTimeElapsed()
    {
        PopupManager.HideActivePopups();
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        TryContinueBattle();
    }

    /// <summary>
    /// Arrangement events that happen without a pending continue request are ignored.
    /// </summary>
    private void BattleVisualizer_SoldiersArranged()
    {
        if (isWaitingForBattleStart)
        {
            ContinueBattle();
        }
    }

    private void Battle_SimulationInfoReceived()
    {
        MenuScreensController.Battle.ShowBattleVisualization();
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        StartBattle();
    }

    /// <summary>
    /// Stops preparation and drops every subscription; only the HUD is cleared here.
    /// </summary>
    private void Battle_BattleFlowDesynchronized()
    {
        Disable();
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }

    /// <summary>
    /// Unsubscribes itself, so each ContinueBattle hands camera control over once.
    /// </summary>
    private void CameraTweener_TweenFinished()
    {
        BattleCameraTweenTransform.TweenFinished -= CameraTweener_TweenFinished;
        CameraManager.SetCameraControllingState(BattleCameraManager.CameraControllingState.AutoFocusPlusManualControlling);
    }

    private void View_FightButtonTapped()
    {
        TryContinueBattle();
    }

    private void View_HomeButtonTapped()
    {
        ShowLeaveConfirmationPopup();
    }

    /// <summary>
    /// Tapping the current mode again returns to the default mode, if available. A different mode
    /// is entered when it has no consumable or can consume. Otherwise a refill is offered if one is
    /// possible, and failing that a hint is shown.
    /// </summary>
    private void View_ItemSelected(BattlePreparationMode selectedMode)
    {
        var currentMode = this.ModesManager.CurrentMode;

        if (currentMode == selectedMode)
        {
            var defaultMode = this.ModesManager.DefaultMode;
            if (this.ModesManager.IsModeAvailable(defaultMode))
            {
                this.ModesManager.SwitchToMode(defaultMode);
            }
        }
        else
        {
            var consumable = GetConsumable(selectedMode);
            if (consumable == null || consumable.CanConsume)
            {
                this.ModesManager.SwitchToMode(selectedMode);
            }
            else if (consumable.CanRefill)
            {
                ShowRefillConsumableProposition(selectedMode, consumable);
            }
            else
            {
                ShowModeUnavailableHint(selectedMode);
            }
        }
    }
}
