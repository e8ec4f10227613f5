/*
 * Shows and edits one soldier's stats, skills and arsenal. Callers choose the starting stats tab
 * with SetInitialStatsTab and then call UpdatePresenters with a soldier. UpdatePresenters rebuilds
 * the disposable skills facade and grids manager for that soldier. Hide resets the presenters, the
 * tab and the arsenal slide and disposes both helpers, so each showing needs a new
 * UpdatePresenters. The attack button leads through the map camera to opponent selection; home and
 * Back move the camera to a room and show that room's default screen.
 */
using System.Collections;

using UnityEngine;
using Dranera.PocketTroopers;

public sealed class SoldierParametersScreen : MenuScreen
{
    [SerializeField]
    private UIEventButton attackButton;

    [SerializeField]
    private UIEventButton homeButton;

    [SerializeField]
    private SkillsTabsView skillsTabsView;

    [SerializeField]
    private StatsTabsView statsTabsView;

    [SerializeField]
    private TimerView bossAvailableTimer;

    [SerializeField]
    private RowContentSlideController arsenalSlideController;

    [SerializeField]
    private SkillsGridPresenter skillsPresenter;

    [SerializeField]
    private ArsenalGridPresenter arsenalPresenter;

    [SerializeField]
    private SoldierInfoPresenter soldierInfoPresenter;

    [SerializeField]
    private SoldierStatsPresenter soldierParametersPresenter;

    [SerializeField]
    private SoldierSettingsPresenter soldierSettingsPresenter;

    /// <summary>
    /// Both are created together in UpdatePresenters and disposed before being replaced or on Hide;
    /// they are null while no soldier is loaded.
    /// </summary>
    private SkillsGridsManager skillsGridsManager;
    private SkillsCollectionsFacade skillsCollectionsFacade;

    /// <summary>
    /// Applied by UpdateStatsTab. It is reset to Stats on Hide, so a tab chosen with
    /// SetInitialStatsTab lasts for one showing only.
    /// </summary>
    private StatsTabsView.Tab initialTab = StatsTabsView.Tab.Stats;

    private SoldierSlotsNavigationController SlotsNavigationController
    {
        get { return Singleton<SoldierSlotsNavigationController>.Instance; }
    }

    private MilitaryBaseCameraManager CameraManager
    {
        get { return Singleton<MilitaryBaseCameraManager>.Instance; }
    }

    private Arsenal Arsenal
    {
        get { return Player.Army.Arsenal; }
    }

    private Player Player
    {
        get { return GameContext.Game.Player; }
    }

    #region MonoBehaviour

    private void Start()
    {
        attackButton.Click += AttackButton_Click;
        homeButton.Click += HomeButton_Click;
    }

    #endregion

    public override void Show()
    {
        base.Show();

        skillsTabsView.SetState(SkillsTabsView.State.Inventory);
        UpdateStatsTab();
        bossAvailableTimer.Show(Player.Bosses.BossTimer, TimeSpanStringFormat.ShortCoupleTimeComponent);
    }

    /// <summary>
    /// initialTab is reset before UpdateStatsTab, so the hidden view is left on the Stats tab.
    /// base.Hide runs last, after all the cleanup.
    /// </summary>
    public override void Hide()
    {
        initialTab = StatsTabsView.Tab.Stats;
        ResetPresenters();
        UpdateStatsTab();

        arsenalSlideController.ResetPosition();

        DisposeSkillsCollectionsFacade();
        DisposeSkillsGridsManager();

        base.Hide();
    }

    public void SetInitialStatsTab(StatsTabsView.Tab initialTab)
    {
        this.initialTab = initialTab;
    }

    /// <summary>
    /// The tab switch happens two frames later in ShowWithDelay; StartCoroutine needs this object
    /// to be active.
    /// </summary>
    public void ShowArsenalTab()
    {
        StartCoroutine(ShowWithDelay());
    }

    /// <summary>
    /// Disposes the previous facade and grids manager before creating new ones, so only one pair
    /// exists at a time. The facade is created first because the grids manager takes it along with
    /// both grid views. Open skill-info and repair-skill popups are closed whenever a soldier is
    /// loaded.
    /// </summary>
    public void UpdatePresenters(Soldier soldier)
    {
        var soldierTitle = LocUtils.MilitaryBase.GetSoldierFileTitle(soldier.Id);
        statsTabsView.SetSoldierFileTitle(soldierTitle);

        soldierParametersPresenter.SetSoldier(soldier);
        skillsPresenter.SetSoldier(soldier);

        DisposeSkillsCollectionsFacade();
        DisposeSkillsGridsManager();

        skillsCollectionsFacade = new SkillsCollectionsFacade(soldier, Arsenal, Player.Army);
        arsenalPresenter.SetSkillsCollection(skillsCollectionsFacade);

        skillsGridsManager = new SkillsGridsManager(skillsCollectionsFacade, arsenalPresenter.SkillsGridView, skillsPresenter.SkillsGridView, soldier.Id);

        soldierInfoPresenter.SetSoldier(soldier);
        soldierSettingsPresenter.SetSoldier(soldier);

        if (PopupManager.IsPopupActive<PopupSkillInfo>())
        {
            PopupManager.HidePopup<PopupSkillInfo>();
        }

        if (PopupManager.IsPopupActive<PopupRepairSkill>())
        {
            PopupManager.HidePopup<PopupRepairSkill>();
        }
    }

    /// <summary>
    /// Does nothing while soldier slot navigation is in progress. When the camera sits at the gym
    /// anchor, Back targets the previous anchor instead of the gym.
    /// </summary>
    public override void Back()
    {
        if (!SlotsNavigationController.IsNavigationInProgress)
        {
            var anchor = CameraManager.CurrentAnchor.Id == MilitaryBaseCameraAnchorId.Gym ? CameraManager.PreviousAnchor : CameraManager.CurrentAnchor;
            NavigateToRoom(anchor);
        }
    }

    private void ResetPresenters()
    {
        soldierInfoPresenter.ResetSoldier();
        soldierParametersPresenter.ResetSoldier();
        soldierSettingsPresenter.ResetSoldier();
    }

    private void UpdateStatsTab()
    {
        // The arsenal tab is offered only while the arsenal is unlocked.
        statsTabsView.SetArsenalTabActive(!Arsenal.IsLocked);
        statsTabsView.SetActiveTab(initialTab, true);
    }

    private void DisposeSkillsGridsManager()
    {
        if (skillsGridsManager != null)
        {
            skillsGridsManager.Dispose();
            skillsGridsManager = null;
        }
    }

    private void DisposeSkillsCollectionsFacade()
    {
        if (skillsCollectionsFacade != null)
        {
            skillsCollectionsFacade.Dispose();
            skillsCollectionsFacade = null;
        }
    }

    /// <summary>
    /// The two yield return null steps delay the switch by two frames, and the switch passes false
    /// where UpdateStatsTab passes true.
    /// </summary>
    private IEnumerator ShowWithDelay()
    {
        yield return null;
        yield return null;

        statsTabsView.SetActiveTab(StatsTabsView.Tab.Arsenal, false);
    }

    private void AttackButton_Click()
    {
        // Clicks are ignored while slot navigation or a camera transition is running, so a second
        // tap cannot start a second navigation.
        var isEligibleToNavigate = !SlotsNavigationController.IsNavigationInProgress && !CameraManager.IsCameraInTransition;
        if (isEligibleToNavigate)
        {
            NavigateToBattleTable();
        }
    }

    private void HomeButton_Click()
    {
        Back();
    }

    /// <summary>
    /// Takes the current soldier's pivot, asks the anchor for the nearest available initial pivot
    /// to it, sets that pivot, moves the camera, and shows the screen whose type matches the
    /// anchor's default screen.
    /// </summary>
    private void NavigateToRoom(CameraAnchor anchor)
    {
        var pivot = SlotsNavigationController.GetCurrentSoldierPivot();
        var actualPivotInfo = anchor.GetNearestAvailableInitialPivot(new PivotInfo(pivot, false));

        anchor.SetupInitialPivot(actualPivotInfo);
        CameraManager.NavigateTo(anchor);

        ScreensController.ShowScreen(anchor.DefaultScreen.GetType());
    }

    private void NavigateToBattleTable()
    {
        // The handler is subscribed before navigation starts, so the arrival event is not missed.
        // The current screen is hidden and remembered during the move, so no screen is shown until
        // the handler opens opponent selection.
        CameraManager.CameraAnchored += CameraManager_CameraAnchoredToBattleTable;

        ScreensController.HideCurrentScreen();
        CameraManager.NavigateTo(MilitaryBaseCameraAnchorId.Map);
    }

    private void CameraManager_CameraAnchoredToBattleTable(CameraAnchor anchor)
    {
        // Unsubscribes first, so only the first anchoring after the click opens opponent
        // selection, whichever anchor arrives; the anchor argument is not used.
        CameraManager.CameraAnchored -= CameraManager_CameraAnchoredToBattleTable;

        MenuScreensController.MilitaryBase.ShowOpponentSelection(true);
    }
}
