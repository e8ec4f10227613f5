/*
 * Drives the workbench chest-opening presentation as a state machine. Activate empties the bench
 * and ShowChest places a chest. OpenChest waits for the bench setup animation, then opens the
 * chest and deals reward cards. Taps and card dismissals step through the deck until the last card
 * returns the bench to empty and raises ChestContentsViewed. The public calls must come in the
 * order Activate, ShowChest, OpenChest, or they throw. Deactivate cancels pending work and, after
 * a short delay, shows a static chest based on the player's first stored workbench item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.Unity;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Contains methods for workbench item creation logic.
/// </summary>
public sealed class WorkbenchController : Singleton<WorkbenchController>
{
    /// <summary>
    /// Exposed through ChestShowingDuration; no timing inside this class uses it.
    /// </summary>
    private const float CHEST_SHOWING_DURATION = 1;
    private const float CHEST_HIDING_DURATION = 0.5f;
    /// <summary>
    /// Delay before ShowDefaultChest runs after Deactivate, leaving time for the hide animation.
    /// </summary>
    private const float WORKBENCH_DEACTIVATING_DURATION = 0.5f;
    /// <summary>
    /// Counted from the start of the chest open animation, so the cards reveal 0.15 seconds after
    /// the camera shake begins (0.7 - 0.55).
    /// </summary>
    private const float DELAY_BEFORE_REVEALING_CARDS = 0.7f;
    private const float CAMERA_SHAKE_DELAY = 0.55f;

    /// <summary>
    /// NotActive moves to ActiveEmpty on Activate, then ReadyToOpenChest on ShowChest, then
    /// OpeningChest on OpenChest, then ReadyToOpenCards once the deck is revealed, and OpeningCards
    /// on the first tap. The last dismissed card returns the bench to ActiveEmpty, and Deactivate
    /// sets NotActive.
    /// </summary>
    private enum State
    {
        NotActive, ActiveEmpty, ReadyToOpenChest, OpeningChest, ReadyToOpenCards, OpeningCards
    }

    [SerializeField]
    private WorkbenchAnimationController workbenchAnimationController;
    [SerializeField]
    private ChestAnimationController chestAnimationController;
    [SerializeField]
    private CardsDeckAnimationController cardsDeckAnimationController;
    [SerializeField]
    private ChestCardsAssembler chestCardsAssembler;

    [SerializeField]
    private ChestView defaultChestView;
    [SerializeField]
    private GameObject defaultCrowBarGameObject;

    [SerializeField]
    private ChestView xmassChestView;
    [SerializeField]
    private GameObject xmassCrowBarGameObject;

    private State currentState = State.NotActive;
    /// <summary>
    /// Holds the coroutine started by OpenChest so that Activate, Deactivate or another OpenChest
    /// can stop it before it opens the chest.
    /// </summary>
    private Coroutine setupAwaitingCoroutine;
    private SingleFingerGestures fingerGestures;
    /// <summary>
    /// Cards of the chest being opened; GenerateCards refills it and DestroyCards empties it.
    /// </summary>
    private readonly List<ChestCardView> cards = new List<ChestCardView>();
    /// <summary>
    /// Set after a finished card run, whose ResetWorkbench already played the hide animation, so
    /// the next Deactivate does not play it again; ResetWorkbench(true) from Activate clears it.
    /// </summary>
    private bool skipResetOnDeactivate;
    /// <summary>
    /// Kept so that DiscardDelayedActions can interrupt the shake and the reveal if the bench is
    /// torn down mid-opening.
    /// </summary>
    private ExecutingAction cameraShakeAction;
    private ExecutingAction revealCardsAction;
    private Chest currentChest;

    public event Action ChestContentsViewed;

    #region Properties

    private Workbench Workbench
    {
        get
        {
            return GameContext.Game.Player.Workbench;
        }
    }

    public float ChestShowingDuration
    {
        get
        {
            return CHEST_SHOWING_DURATION;
        }
    }

    /// <summary>
    /// True from the moment OpenChest is accepted until the last card is dismissed.
    /// </summary>
    public bool IsShowingCards
    {
        get
        {
            return currentState == State.OpeningChest || currentState == State.ReadyToOpenCards || currentState == State.OpeningCards;
        }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// The deck raises this after RevealCards; only from then on will a tap start dealing cards.
    /// </summary>
    private void CardsDeckAnimationController_CardsRevealed()
    {
        currentState = State.ReadyToOpenCards;
    }

    /// <summary>
    /// Dismissals in any other state are ignored, so a card cannot advance the deck before the
    /// first tap.
    /// </summary>
    private void CardView_Dismissed()
    {
        if (currentState == State.OpeningCards)
        {
            HideCurrentCardAndTryShowNextCard();
        }
    }

    /// <summary>
    /// Only the first card is dealt by a tap, because the state leaves ReadyToOpenCards here; later
    /// cards advance through dismissals.
    /// </summary>
    private void SingleFingerGestures_Tap(Vector2 position)
    {
        if (currentState == State.ReadyToOpenCards)
        {
            PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.ChestCardNext);
            cardsDeckAnimationController.ShowNextCard();
            currentState = State.OpeningCards;
        }
    }

    #endregion

    #region Private Methods

    protected override void Awake()
    {
        base.Awake();
        // Fetched in Awake so it exists before OnEnable subscribes to Tap.
        fingerGestures = LazyPersistentSingleton<SingleFingerGestures>.Instance;
    }

    private void Start()
    {
        cardsDeckAnimationController.CardsRevealed += CardsDeckAnimationController_CardsRevealed;

        ShowDefaultChest();
    }

    private void OnEnable()
    {
        fingerGestures.Tap += SingleFingerGestures_Tap;
    }

    private void OnDisable()
    {
        fingerGestures.Tap -= SingleFingerGestures_Tap;
    }

    private void OnChestContentsViewed()
    {
        var handler = ChestContentsViewed;
        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// Shows a static, unanimated chest of the first stored workbench item's quality, or hides both
    /// chest views when the player has none; both crowbars are hidden in either case. Runs at Start
    /// and, through a name-based Invoke, after Deactivate.
    /// </summary>
    private void ShowDefaultChest()
    {
        if (Workbench.HasChests)
        {
            var chestQuality = Workbench.GetWorkbenchItems().First().Chest.Quality;
            var chest = new Chest(chestQuality);
            ShowChest(chest, false);
        }
        else
        {
            xmassChestView.HideAll();
            defaultChestView.HideAll();
        }

        defaultCrowBarGameObject.SetActive(false);
        xmassCrowBarGameObject.SetActive(false);
    }

    /// <summary>
    /// Exactly one chest view stays visible: the Xmass view for Xmass quality, and the default view
    /// for every other quality. The animated path also plays the bench fix animation and a sound
    /// for the quality; otherwise both animators jump straight to their end state.
    /// </summary>
    private void ShowChest(Chest chest, bool isAnimated)
    {
        currentChest = chest;

        if (chest.Quality == ChestQuality.Xmass)
        {
            xmassChestView.Reset();
            xmassChestView.Setup(chest);

            defaultChestView.HideAll();
        }
        else
        {
            defaultChestView.Reset();
            defaultChestView.Setup(chest);

            xmassChestView.HideAll();
        }

        if (isAnimated)
        {
            workbenchAnimationController.PlayFixChestAnimation();
            chestAnimationController.PlaySetupChestAnimation(chest.Quality == ChestQuality.Xmass);
            PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(chest.Quality == ChestQuality.Xmass ? AudioKeys.UISfx.WorkbechChestSetXmass : AudioKeys.UISfx.WorkbechChestSet);
        }
        else
        {
            workbenchAnimationController.SetFixedChestState();
            chestAnimationController.SetupChestInstantly(chest.Quality == ChestQuality.Xmass);
        }
    }

    /// <summary>
    /// Plays the hide animations and moves the state to ActiveEmpty; isStart only picks the sound
    /// and decides whether the next Deactivate must hide the bench again.
    /// </summary>
    private void ResetWorkbench(bool isStart)
    {
        Logger.Log(string.Format("Reset workbench is start {0}.", isStart), "CONTROLLERS", 2);

        workbenchAnimationController.PlayHideChestAnimation();
        chestAnimationController.PlayHideChestAnimation(false);

        PersistentGenericSingleton<AudioController>.Instance.PlayEnvironmentSfx(isStart ? AudioKeys.EnvironmentSfx.WorkbechStart : AudioKeys.EnvironmentSfx.WorkbechReset, transform);
        skipResetOnDeactivate = !isStart;
        currentState = State.ActiveEmpty;
    }

    /// <summary>
    /// Polls once per frame while the bench is still settling, so the chest never opens mid-setup.
    /// </summary>
    private IEnumerator WaitForSetUpAndOpenChestCoroutine(IList<ApplicableReward> contents)
    {
        while (workbenchAnimationController.IsSettingUp)
        {
            yield return null;
        }

        ShowChestAndCrowbar();

        // Cards must be built and handed to the deck before RevealCards runs 0.7 seconds later.
        GenerateCards(contents);
        
        OpenChest();

        revealCardsAction = ExecutingActionsUtils.ExecuteDelayed(this, RevealCards, DELAY_BEFORE_REVEALING_CARDS);
    }

    private void OpenChest()
    {
        workbenchAnimationController.PlayOpenChestAnimation();
        chestAnimationController.PlayOpenChestAnimation(currentChest.Quality == ChestQuality.Xmass);
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(currentChest.Quality == ChestQuality.Xmass ? AudioKeys.UISfx.ChestOpenXmass : AudioKeys.UISfx.ChestOpen);

        ShakeCamera();
    }

    /// <summary>
    /// Resets the chest view of the current quality and shows its crowbar; the other crowbar is
    /// left unchanged.
    /// </summary>
    private void ShowChestAndCrowbar()
    {
        if (currentChest.Quality == ChestQuality.Xmass)
        {
            xmassChestView.Reset();
            xmassCrowBarGameObject.SetActive(true);
        }
        else
        {
            defaultChestView.Reset();
            defaultCrowBarGameObject.SetActive(true);
        }
    }

    private void HideChestAndCrowbar()
    {
        defaultChestView.HideAll();
        defaultCrowBarGameObject.SetActive(false);

        xmassChestView.HideAll();
        xmassCrowBarGameObject.SetActive(false);
    }

    /// <summary>
    /// The assembler turns the reward list into card views; each card is hooked to
    /// CardView_Dismissed, and the deck receives their animation controllers in the same order.
    /// </summary>
    private void GenerateCards(IList<ApplicableReward> contents)
    {
        cards.Clear();

        IList<ChestCardView> chestCardViews = chestCardsAssembler.GetCards(contents);
        cards.AddRange(chestCardViews);

        // Subscribe to events.
        foreach (var card in cards)
        {
            card.Dismissed += CardView_Dismissed;
        }

        // Setup animators.
        IEnumerable<CardAnimationController> cardControllers = cards.Select(card => card.AnimationController);
        cardsDeckAnimationController.SetupCards(cardControllers);
    }

    private void RevealCards()
    {
        cardsDeckAnimationController.RevealCards();
    }

    /// <summary>
    /// Example: with three cards, the tap shows card 1. Dismissing it leaves cards to show, so card
    /// 2 follows, then card 3. After card 3 is dismissed, CardsLeftToShow is 0 and the view
    /// finishes.
    /// </summary>
    private void HideCurrentCardAndTryShowNextCard()
    {
        cardsDeckAnimationController.HideCurrentCard();

        if (cardsDeckAnimationController.CardsLeftToShow > 0)
        {
            cardsDeckAnimationController.ShowNextCard();
        }
        else
        {
            FinishCardsView();
        }
    }

    /// <summary>
    /// Cards, chest and crowbar vanish and ChestContentsViewed fires, all 0.5 seconds after the
    /// last dismissal. The state turns ActiveEmpty at once, so a new chest can be placed meanwhile.
    /// </summary>
    private void FinishCardsView()
    {
        DestroyCards(0.5f);
        ResetWorkbench(false);
        // Called by name, so renaming HideChestAndCrowbar stops this call without a compile error;
        // ShowChest cancels it if a new chest arrives within the delay.
        Invoke("HideChestAndCrowbar", 0.5f);

        ExecutingActionsUtils.ExecuteDelayed(this, OnChestContentsViewed, 0.5f);
    }

    /// <summary>
    /// Card objects are destroyed after delay seconds, but the list and the deck are cleared at
    /// once, so later calls see no cards.
    /// </summary>
    private void DestroyCards(float delay = 0)
    {
        foreach (var cardView in cards)
        {
            Destroy(cardView.gameObject, delay);
        }

        cards.Clear();
        cardsDeckAnimationController.ClearCards();
    }

    private void ShakeCamera()
    {
        Action shakeCameraAction = () => Singleton<MilitaryBaseCameraManager>.Instance.ShakeCamera(0.3f, 0.5f);
        cameraShakeAction = ExecutingActionsUtils.ExecuteDelayed(this, shakeCameraAction, CAMERA_SHAKE_DELAY);
    }

    private void DiscardDelayedActions()
    {
        if (cameraShakeAction != null)
        {
            cameraShakeAction.TryInterrupt();
        }

        if (revealCardsAction != null)
        {
            revealCardsAction.TryInterrupt();
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Launches workbench animations.
    /// </summary>
    public void Activate()
    {
        Logger.Log("Activate workbench.", "CONTROLLERS", 2);

        // Also cancels a pending ShowDefaultChest, so the default chest does not pop back onto the
        // freshly emptied bench.
        DiscardDelayedActions();
        DestroyCards();

        if (setupAwaitingCoroutine != null)
        {
            StopCoroutine(setupAwaitingCoroutine);
        }

        CancelInvoke("ShowDefaultChest");
        ResetWorkbench(true);
    }

    /// <summary>
    /// Deactivates workbench.
    /// </summary>
    public void Deactivate()
    {
        DiscardDelayedActions();
        DestroyCards();

        if (setupAwaitingCoroutine != null)
        {
            StopCoroutine(setupAwaitingCoroutine);
        }

        // Skipped when a finished card run has already hidden the bench.
        if (!skipResetOnDeactivate)
        {
            ResetWorkbench(false);
        }

        Invoke("ShowDefaultChest", WORKBENCH_DEACTIVATING_DURATION);

        // Set last because ResetWorkbench would otherwise leave the state at ActiveEmpty.
        currentState = State.NotActive;
    }

    /// <summary>
    /// Setups chest on a workbench.
    /// </summary>
    /// <param name="chest">Type of the chest.</param>
    public void ShowChest(Chest chest)
    {
        Logger.Log("Setting chest with quality: " + chest.Quality, "CONTROLLERS", 2);

        // Only an active, empty bench accepts a chest; calling this twice or before Activate
        // throws.
        if (currentState != State.ActiveEmpty)
        {
            throw new InvalidOperationException(string.Format("Can't setup chest. Current workbench state is {0}.", currentState));
        }

        // Stops a pending hide from the previous chest's finish from hiding this chest.
        CancelInvoke("HideChestAndCrowbar");

        ShowChest(chest, true);

        currentState = State.ReadyToOpenChest;
    }

    /// <summary>
    /// Opens current chest.
    /// </summary>
    public void OpenChest(IList<ApplicableReward> contents)
    {
        Logger.Log("Opening current chest.", "CONTROLLERS", 2);

        if (currentState != State.ReadyToOpenChest)
        {
            throw new InvalidOperationException("There is no shown chest to open. Invoke \"SetChest\" method first.");
        }

        if (setupAwaitingCoroutine != null)
        {
            StopCoroutine(setupAwaitingCoroutine);
        }

        setupAwaitingCoroutine = StartCoroutine(WaitForSetUpAndOpenChestCoroutine(contents));
        currentState = State.OpeningChest;
    }

    #endregion
}
