/*
 * Runs the preparation screen between waves and turns its button taps into events. Awake wires the
 * buttons, and Initialize binds the squad, whose consumable changes then redraw the mode buttons
 * through UpdateButtons. SetAvailablePreparationModes takes the same path, and Show repeats it
 * each time the screen appears. SetMode subscribes to the chosen mode so the tip follows its
 * changes. Every event is raised only while input is enabled, and a mode tap also needs the mode
 * to be available. OnDestroy drops both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The screen of the preparation between waves: the buttons of the preparation modes with the
/// counts of their consumables, the friends' help button, the wave progress, the preparation timer,
/// the mode's tip, and the fight and back buttons.
/// </summary>
public sealed class BattleSetupView : MonoBehaviour
{
    [SerializeField]
    private List<BattleSetupButton> modeButtons = new List<BattleSetupButton>();

    [SerializeField]
    private UIEventButton fightButton;

    [SerializeField]
    private UIEventButton backButton;

    [SerializeField]
    private UIEventButton friendsHelpButton;

    [SerializeField]
    private TimerView timerView;

    [SerializeField]
    private UILabel waveLabel;

    [SerializeField]
    private UICellProgressBar wavesProgress;

    [SerializeField]
    private UILabel tipLabel;

    [SerializeField]
    private Color buttonTextColor = Color.white;

    [SerializeField]
    private Color buttonHighlightTextColor = Color.yellow;

    [SerializeField]
    private Color enabledButtonColor = Color.white;

    [SerializeField]
    private Color disabledButtonColor = Color.grey;

    private IBattleSquadConsumableActions consumables;

    private IBattlePreparationMode currentMode;

    /// <summary>
    /// Starts empty, so buttons drawn before any modes are set all show as unavailable.
    /// </summary>
    private IList<BattlePreparationMode> availableModes = new List<BattlePreparationMode>();

    /// <summary>
    /// SetEnabledInput disables only the fight, back and help buttons, so this flag is what blocks
    /// mode taps.
    /// </summary>
    private bool isInputEnabled = true;

    public event Action<BattlePreparationMode> ItemSelected;

    public event Action FightButtonTapped;

    public event Action BackButtonTapped;

    public event Action FriendsHelpRequested;

    /// <summary>
    /// Binds the view to the squad whose consumables it shows.
    /// </summary>
    public void Initialize(IBattleSquadConsumableActions squadConsumables)
    {
        // Unsubscribes from the previous squad so a second Initialize leaves no stale handler on
        // it.
        if (consumables != null)
        {
            consumables.ConsumableValueChanged -= Consumables_ConsumableValueChanged;
        }

        consumables = squadConsumables;
        if (consumables != null)
        {
            consumables.ConsumableValueChanged += Consumables_ConsumableValueChanged;
        }

        foreach (var button in modeButtons)
        {
            button.Initialize(buttonTextColor, buttonHighlightTextColor);
        }

        UpdateButtons();
    }

    public void InitializeProgressView(int currentWave, int wavesCount)
    {
        if (wavesProgress != null)
        {
            wavesProgress.Set(currentWave, wavesCount);
        }

        // Goes through SetCurrentWave so the label is filled too; the progress bar's total is
        // already set by then.
        SetCurrentWave(currentWave);
    }

    public void SetCurrentWave(int currentWave)
    {
        if (waveLabel != null)
        {
            waveLabel.text = string.Format(Loc.GetTranslation("Battle", "WaveNumber"), currentWave.ToString(CultureInfo.InvariantCulture));
        }

        if (wavesProgress != null)
        {
            // Reuses the bar's own Max, so the total given to InitializeProgressView is kept. For
            // example, InitializeProgressView(2, 5) followed by SetCurrentWave(3) calls Set(3,
            // wavesProgress.Max).
            wavesProgress.Set(currentWave, wavesProgress.Max);
        }
    }

    /// <summary>
    /// Shows the countdown of the preparation.
    /// </summary>
    public void SetTimer(ITimer timer)
    {
        // A null timer leaves whatever the timer view already shows.
        if (timerView != null && timer != null)
        {
            timerView.Show(timer, TimeSpanStringFormat.ShortCoupleTimeComponent);
        }
    }

    public void SetAvailablePreparationModes(IList<BattlePreparationMode> modes)
    {
        // Null becomes an empty list, which marks every mode button unavailable.
        availableModes = modes ?? new List<BattlePreparationMode>();
        UpdateButtons();
    }

    /// <summary>
    /// Highlights the mode's button and shows its tip; the tip follows the mode's changes.
    /// </summary>
    public void SetMode(IBattlePreparationMode mode)
    {
        // Unhooks the old mode so its state changes no longer rewrite the tip.
        if (currentMode != null)
        {
            currentMode.StateUpdated -= CurrentMode_StateUpdated;
        }

        currentMode = mode;
        if (currentMode != null)
        {
            currentMode.StateUpdated += CurrentMode_StateUpdated;
        }

        foreach (var button in modeButtons)
        {
            // Selects only the button of the new mode; a null mode deselects them all.
            button.SetSelected(currentMode != null && button.ButtonType == currentMode.Mode);
        }

        UpdateTip();
    }

    public void SetEnabledInput(bool isEnabled)
    {
        isInputEnabled = isEnabled;
        fightButton.isEnabled = isEnabled;
        backButton.isEnabled = isEnabled;
        if (friendsHelpButton != null)
        {
            friendsHelpButton.isEnabled = isEnabled;
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        UpdateButtons();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Awake()
    {
        foreach (var button in modeButtons)
        {
            button.ButtonTap += ModeButton_ButtonTap;
        }

        fightButton.Click += FightButton_Click;
        backButton.Click += BackButton_Click;
        if (friendsHelpButton != null)
        {
            friendsHelpButton.Click += FriendsHelpButton_Click;
        }
    }

    /// <summary>
    /// Unsubscribes so the squad and the mode stop calling into a destroyed view.
    /// </summary>
    private void OnDestroy()
    {
        if (consumables != null)
        {
            consumables.ConsumableValueChanged -= Consumables_ConsumableValueChanged;
        }

        if (currentMode != null)
        {
            currentMode.StateUpdated -= CurrentMode_StateUpdated;
        }
    }

    private void UpdateButtons()
    {
        foreach (var button in modeButtons)
        {
            bool isAvailable = availableModes.Contains(button.ButtonType);
            BattlePreparationConsumableAction consumable = GetConsumable(button.ButtonType);
            // A mode without a consumable, or any mode before a squad is bound, shows a count of
            // 1.
            int count = consumable != null ? consumable.Count : 1;
            button.SetupView(isAvailable ? enabledButtonColor : disabledButtonColor, count, isAvailable);
        }

        // Without a bound squad, the help button keeps its current visibility.
        if (friendsHelpButton != null && consumables != null)
        {
            // The help button shows only when the squad's friend help allows at least one use.
            friendsHelpButton.gameObject.SetActive(consumables.FriendHelpConsumableAction.MaxCount > 0);
        }
    }

    private void UpdateTip()
    {
        if (tipLabel != null)
        {
            tipLabel.text = currentMode != null ? currentMode.Tip : string.Empty;
        }
    }

    private BattlePreparationConsumableAction GetConsumable(BattlePreparationMode mode)
    {
        if (consumables == null)
        {
            return null;
        }

        // FriendHelp is not mapped here, because it has its own button rather than a mode button.
        switch (mode)
        {
            case BattlePreparationMode.Healing:
                return consumables.HealingConsumableAction;
            case BattlePreparationMode.Reanimation:
                return consumables.ResurrectionConsumableAction;
            case BattlePreparationMode.AirStrike:
                return consumables.AirStrikeConsumableAction;
            default:
                return null;
        }
    }

    private void Consumables_ConsumableValueChanged()
    {
        UpdateButtons();
    }

    private void CurrentMode_StateUpdated()
    {
        UpdateTip();
    }

    private void ModeButton_ButtonTap(BattlePreparationMode mode)
    {
        // Availability is checked again, because SetupView may still let an unavailable button
        // raise taps.
        if (isInputEnabled && availableModes.Contains(mode))
        {
            Raise(ItemSelected, mode);
        }
    }

    private void FightButton_Click()
    {
        if (isInputEnabled)
        {
            Raise(FightButtonTapped);
        }
    }

    private void BackButton_Click()
    {
        if (isInputEnabled)
        {
            Raise(BackButtonTapped);
        }
    }

    private void FriendsHelpButton_Click()
    {
        if (isInputEnabled)
        {
            Raise(FriendsHelpRequested);
        }
    }

    /// <summary>
    /// Both Raise helpers skip the call when nobody subscribes.
    /// </summary>
    private static void Raise(Action handler)
    {
        if (handler != null)
        {
            handler();
        }
    }

    private static void Raise<T>(Action<T> handler, T argument)
    {
        if (handler != null)
        {
            handler(argument);
        }
    }
}
