/*
 * Singleton that owns the menu screens under its transform and switches between them, keeping one
 * current screen and a back stack of earlier ones. Start indexes the child screens by concrete
 * type, shows the initial screen, and subscribes so the current screen is hidden whenever the game
 * location is about to change. ShowScreen hides the current screen, pushing it on the stack, then
 * shows the target; ScreenHidden fires before ScreenShown. Back pops the stack without pushing
 * anything. The nested MilitaryBase and Battle classes configure a screen through GetScreen before
 * showing it, so they need Start to have run.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class MenuScreensController : Singleton<MenuScreensController>
{
    [SerializeField]
    [Tooltip("Reference to the screen, which is intended to be active first of all.")]
    private MenuScreen initialScreen;

    /// <summary>
    /// Screens are keyed by their exact runtime type, so a second child of the same type makes
    /// Dictionary.Add throw in InitializeScreens.
    /// </summary>
    private Dictionary<Type, MenuScreen> menuScreens;
    /// <summary>
    /// Awake sets this to initialScreen, so the first SwitchToScreen in Start hides the initial
    /// screen once before showing it. It is null after HideCurrentScreen.
    /// </summary>
    private MenuScreen currentScreen;

    /// <summary>
    /// Back history. RememberSreen trims before every push, so each screen appears in the stack at
    /// most once.
    /// </summary>
    private Stack<MenuScreen> screensStack;

    #region Events

    public event Action<MenuScreen> ScreenShown;
    public event Action<MenuScreen> ScreenHidden;

    #endregion

    /// <summary>
    /// Reads the field through Singleton&lt;MenuScreensController&gt;.Instance rather than through
    /// this object.
    /// </summary>
    public MenuScreen CurrentScreen
    {
        get { return Singleton<MenuScreensController>.Instance.currentScreen; }
    }

    private static Arena Arena
    {
        get { return GameContext.Game.Arena; }
    }

    private static Player Player
    {
        get { return GameContext.Game.Player; }
    }

    #region MonoBehaviour

    /// <summary>
    /// Only records the initial screen here; it is shown in Start, after every screen has been
    /// registered.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        currentScreen = initialScreen;
    }

    private void Start()
    {
        // InitializeScreens must come first, because SwitchToScreen and GetScreen rely on the
        // dictionary and the stack it builds.
        InitializeScreens();
        ShowInitialScreen();
        GameContext.Game.LocationWillChanged += Game_LocationWillChanged;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameContext.Game.LocationWillChanged -= Game_LocationWillChanged;
    }

    #endregion

    /// <summary>
    /// Matches the exact runtime type only. A base type or an unregistered type throws
    /// InvalidCastException naming the type; it never returns null.
    /// </summary>
    public MenuScreen GetScreen(Type screenType)
    {
        MenuScreen screen;
        if (!menuScreens.TryGetValue(screenType, out screen))
        {
            throw new InvalidCastException(string.Format("There is no screen of type {0}", screenType));
        }

        return screen;
    }

    /// <summary>
    /// The cast cannot fail, because each dictionary key is the stored screen's own type.
    /// </summary>
    public T GetScreen<T>() where T : MenuScreen
    {
        var screen = GetScreen(typeof(T));
        return (T)screen;
    }

    /// <summary>
    /// When the requested type matches the current screen, the switch still runs: the same instance
    /// is hidden and shown again. It is not pushed, so history gains no duplicate entry.
    /// </summary>
    public void ShowScreen(Type screenType)
    {
        var rememberScreen = true;
        if (currentScreen && screenType == currentScreen.GetType())
        {
            Logger.Log(string.Format("Currently active screen is of the same type {0} as the one to be brought in. Do not switch screens!!", screenType), "CONTROLLERS");
            rememberScreen = false;
        }

        MenuScreen screen;
        // An unregistered type throws here, before anything is hidden, so the current screen stays
        // shown.
        if (!menuScreens.TryGetValue(screenType, out screen))
        {
            throw new InvalidCastException(string.Format("There is no screen of type {0}", screenType));
        }

        SwitchToScreen(screen, rememberScreen);
    }

    public void ShowScreen<T>() where T : MenuScreen
    {
        ShowScreen(typeof(T));
    }

    /// <summary>
    /// Shows the most recently remembered screen without remembering the one being left, so
    /// repeated calls walk further down the history. An empty stack does nothing.
    /// </summary>
    public void Back()
    {
        if (screensStack.Count > 0)
        {
            var screen = screensStack.Pop();
            SwitchToScreen(screen, false);
        }
    }

    /// <summary>
    /// currentScreen is cleared before hiding, so Hide and ScreenHidden handlers already see no
    /// current screen. The hidden screen is remembered, so a later Back returns to it.
    /// </summary>
    public void HideCurrentScreen()
    {
        if (currentScreen)
        {
            var currentScreenCopy = currentScreen;
            currentScreen = null;
            HideScreen(currentScreenCopy, true);
        }
    }

    /// <summary>
    /// The screen's Hide runs before it is pushed and before ScreenHidden is raised.
    /// </summary>
    private void HideScreen(MenuScreen screen, bool rememberScreen)
    {
        screen.Hide();
        if (rememberScreen)
        {
            RememberSreen(screen);
        }

        OnScreenHidden(screen);
    }

    /// <summary>
    /// currentScreen is assigned before Show, so code running inside the new screen's Show already
    /// sees it as current; ScreenShown is raised last.
    /// </summary>
    private void SwitchToScreen(MenuScreen screen, bool rememberScreen)
    {
        if (currentScreen)
        {
            HideScreen(currentScreen, rememberScreen);
        }

        currentScreen = screen;
        screen.Show();

        OnScreenShown(currentScreen);
    }

    private void ShowInitialScreen()
    {
        if (initialScreen)
        {
            SwitchToScreen(initialScreen, false);
        }
    }

    /// <summary>
    /// Only direct children that carry a MenuScreen component are registered, and each one gets a
    /// reference back to this controller. The stack capacity is just an initial size.
    /// </summary>
    private void InitializeScreens()
    {
        var controllerTransform = transform;

        menuScreens = new Dictionary<Type, MenuScreen>(controllerTransform.childCount);
        for (var i = 0; i < controllerTransform.childCount; i++)
        {
            var screenGo = controllerTransform.GetChild(i).gameObject;
            var screen = screenGo.GetComponent<MenuScreen>();
            if (screen)
            {
                menuScreens.Add(screen.GetType(), screen);
                screen.ScreensController = this;
            }
        }

        screensStack = new Stack<MenuScreen>(menuScreens.Count);
    }

    private void OnScreenShown(MenuScreen screen)
    {
        // Copying the delegate to a local avoids calling a null handler if the last subscriber
        // leaves between the check and the call.
        var handler = ScreenShown;
        if (handler != null)
        {
            handler(screen);
        }
    }

    private void OnScreenHidden(MenuScreen screen)
    {
        var handler = ScreenHidden;
        if (handler != null)
        {
            handler(screen);
        }
    }

    /// <summary>
    /// Fires before a location change; the hidden screen is remembered on the stack.
    /// </summary>
    private void Game_LocationWillChanged()
    {
        HideCurrentScreen();
    }

    /// <summary>
    /// Trimming before the push keeps any screen from appearing twice in history.
    /// </summary>
    private void RememberSreen(MenuScreen screen)
    {
        TrimLoops(screen);
        screensStack.Push(screen);
    }

    /// <summary>
    /// If the screen is already in history, pops it and everything above it. Example: with stack A,
    /// B, C (C on top), remembering B pops C and then B, and the push leaves A, B.
    /// </summary>
    private void TrimLoops(MenuScreen screen)
    {
        var containsScreen = screensStack.Contains(screen);
        if (containsScreen)
        {
            MenuScreen lastScreen = null;
            // lastScreen starts as null, so at least one pop happens; popping stops once the
            // screen itself comes off.
            while (!ReferenceEquals(lastScreen, screen))
            {
                lastScreen = screensStack.Pop();
            }
        }
    }

    /// <summary>
    /// Static shortcuts for base screens. Each one fetches the target screen, sets its inputs and
    /// then calls ShowScreen, because the screens read those inputs in their Show.
    /// </summary>
    public static class MilitaryBase
    {
        public static void ShowRecruitField()
        {
            Singleton<MenuScreensController>.Instance.ShowScreen<RecruitmentFieldScreen>();
        }

        public static void ShowRecruitParameters()
        {
            Singleton<MenuScreensController>.Instance.ShowScreen<SoldierRecruitmentScreen>();
        }

        public static void ShowFriendArmy(string friendGameId, SocialNetworkUser friendSocialUser)
        {
            var screen = Singleton<MenuScreensController>.Instance.GetScreen<FriendArmyPreviewScreen>();
            screen.Initialize(friendGameId, friendSocialUser);

            Singleton<MenuScreensController>.Instance.ShowScreen<FriendArmyPreviewScreen>();
        }

        public static void ShowRoomScreen()
        {
            Singleton<MenuScreensController>.Instance.ShowScreen<RoomScreen>();
        }

        public static void ShowPvpScreen(string opponentId)
        {
            // The opponent is selected first, because PvpBriefingScreen reads
            // arena.SelectedOpponent in its Show.
            Arena.SelectOpponent(opponentId);
            Singleton<MenuScreensController>.Instance.ShowScreen<PvpBriefingScreen>();
        }

        public static void ShowRevengeOpponent(OpponentData opponentData)
        {
            var screen = Singleton<MenuScreensController>.Instance.GetScreen<RevengeArmyPreviewScreen>();
            screen.OpponentData = opponentData;

            Singleton<MenuScreensController>.Instance.ShowScreen<RevengeArmyPreviewScreen>();
        }

        public static void ShowCampaign()
        {
            Singleton<MenuScreensController>.Instance.ShowScreen<CampaignScreen>();
        }

        public static void ShowVipCampaign(bool showAnimated, bool rescanOnClose)
        {
            // Both flags are set before showing, because VipCampaignScreen passes them to its
            // presenter in Show.
            var screen = Singleton<MenuScreensController>.Instance.GetScreen<VipCampaignScreen>();
            screen.RescanOnClose = rescanOnClose;
            screen.ShowAnimated = showAnimated;
            Singleton<MenuScreensController>.Instance.ShowScreen<VipCampaignScreen>();
        }

        public static void ShowCampaignBriefing(MissionSummary missionSummary)
        {
            var missionBriefingScreen = Singleton<MenuScreensController>.Instance.GetScreen<MissionBriefingScreen>();
            // Campaign briefings pass null for the list of other missions.
            missionBriefingScreen.MissionData = new MissionVisulaizationData(Player.Campaign, missionSummary, null, MissionType.Campaign);

            Singleton<MenuScreensController>.Instance.ShowScreen<MissionBriefingScreen>();
        }

        /// <summary>
        /// Collects every uncompleted mission of the stage as the other missions; this can include
        /// the selected mission. Then selects the mission on the chain and builds the briefing
        /// data. The result of GetMission is used directly.
        /// </summary>
        public static void ShowVipCampaignBriefing(VipCampaignStage vipCampaignStage, string vipMissionId)
        {
            var missionBriefingScreen = Singleton<MenuScreensController>.Instance.GetScreen<MissionBriefingScreen>();
            var vipCampaignChain = Player.VipCampaignChain;
            var selectedOpponent = vipCampaignStage.GetMission(vipMissionId);
            var otherMissions = new List<MissionSummary>();

            foreach (var vipCampaignMission in vipCampaignStage.Missions)
            {
                if (!vipCampaignMission.IsCompleted)
                {
                    otherMissions.Add(vipCampaignMission.MissionSummary);
                }
            }

            vipCampaignChain.SelectMission(vipMissionId);
            missionBriefingScreen.MissionData = new MissionVisulaizationData(vipCampaignChain, selectedOpponent.MissionSummary, otherMissions, MissionType.VipCampaign);

            Singleton<MenuScreensController>.Instance.ShowScreen<MissionBriefingScreen>();
        }

        /// <summary>
        /// Switches the map to its overview. Shows a yellow hint only when a rescan is requested
        /// and the army has ready fighters with broken skills. Stores the rescan flag on the screen
        /// before showing it.
        /// </summary>
        public static void ShowOpponentSelection(bool isNeedRescan)
        {
            Singleton<VipCampaignMap>.Instance.ShowVipCampaignOverview();

            if (isNeedRescan && Player.Army.HasReadyFightersWithBrokenSkills)
            {
                Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "HintReadyFightersWithBrokenSkills"), Color.yellow);
            }

            var opponentSelectionScreen = Singleton<MenuScreensController>.Instance.GetScreen<OpponentSelectionScreen>();
            opponentSelectionScreen.SetRescanNecessary(isNeedRescan);

            Singleton<MenuScreensController>.Instance.ShowScreen<OpponentSelectionScreen>();
        }

        public static void ShowLadderOpponent(LadderOpponent ladderOpponent)
        {
            var briefingScreen = Singleton<MenuScreensController>.Instance.GetScreen<LadderMissionBriefingScreen>();
            briefingScreen.LadderOpponent = ladderOpponent;
            // Overrides the ladder default that the screen sets in Awake, in case it was changed.
            briefingScreen.BattleInitiator = Player.Ladder;

            Singleton<MenuScreensController>.Instance.ShowScreen<LadderMissionBriefingScreen>();
        }

        /// <summary>
        /// The boss is selected as the opponent before its briefing data is built.
        /// </summary>
        public static void ShowBossBriefing(string missionId)
        {
            var bosses = Player.Bosses;
            bosses.SelectOpponent(missionId);

            var missionBriefingScreen = Singleton<MenuScreensController>.Instance.GetScreen<MissionBriefingScreen>();
            var boss = bosses.GetMission(missionId);

            missionBriefingScreen.MissionData = new MissionVisulaizationData(bosses, boss, null, MissionType.Boss);
            Singleton<MenuScreensController>.Instance.ShowScreen<MissionBriefingScreen>();
        }

        public static void ShowFarmBriefing(string missionId)
        {
            var missionBriefingScreen = Singleton<MenuScreensController>.Instance.GetScreen<MissionBriefingScreen>();
            var farm = Player.Farm;

            farm.SelectMission(missionId);
            var farmableMission = farm.GetMission(missionId);
            var farmableMissions = farm.GetMissions();

            missionBriefingScreen.MissionData = new MissionVisulaizationData(farm, farmableMission, farmableMissions, MissionType.Farm);
            Singleton<MenuScreensController>.Instance.ShowScreen<MissionBriefingScreen>();
        }

        /// <summary>
        /// Reuses the opponent preview with no battle initiator, an empty squad, a zero reward, the
        /// opponent marked unavailable, and MissionType.Class.
        /// </summary>
        public static void ShowFriendSoldier(ISoldier soldier)
        {
            var screen = Singleton<MenuScreensController>.Instance.GetScreen<AnotherArmySoldierPreviewScreen>();
            var playerReward = new PlayerReward { Money = Money.Zero, GameRating = 0, SkillPoints = 0 };

            screen.Setup(null, MissionType.Class, soldier, new List<ISoldier>(), playerReward, false);

            Singleton<MenuScreensController>.Instance.ShowScreen<AnotherArmySoldierPreviewScreen>();
        }

        public static void ShowOpponentSoldier(IBattleInitiator battleInitiator, MissionType missionType, ISoldier soldier, IEnumerable<ISoldier> squad, PlayerReward reward, bool isOpponentAvailable)
        {
            var screen = Singleton<MenuScreensController>.Instance.GetScreen<AnotherArmySoldierPreviewScreen>();

            screen.Setup(battleInitiator, missionType, soldier, squad, reward, isOpponentAvailable);
            Singleton<MenuScreensController>.Instance.ShowScreen<AnotherArmySoldierPreviewScreen>();
        }

        /// <summary>
        /// Sets the tab first, then shows the screen only if it is not already active, so an open
        /// screen is neither hidden and reshown nor pushed to history. The presenters are updated
        /// in either case, after any Show.
        /// </summary>
        public static void ShowSoldier(Soldier soldier, StatsTabsView.Tab initialStatsTab = StatsTabsView.Tab.Stats)
        {
            var screen = Singleton<MenuScreensController>.Instance.GetScreen<SoldierParametersScreen>();

            screen.SetInitialStatsTab(initialStatsTab);

            if (!screen.IsActive)
            {
                Singleton<MenuScreensController>.Instance.ShowScreen<SoldierParametersScreen>();
            }

            screen.UpdatePresenters(soldier);
        }

        public static void ShowWorkbench()
        {
            Singleton<MenuScreensController>.Instance.ShowScreen<WorkbenchScreen>();
        }
    }

    /// <summary>
    /// Static shortcuts for battle-flow screens; each goes through ShowScreen, so the screen being
    /// left is pushed to history.
    /// </summary>
    public static class Battle
    {
        public static void ShowBattleVisualization()
        {
            Singleton<MenuScreensController>.Instance.ShowScreen<BattleVisualizationScreen>();
        }

        public static void ShowMultiwaveBattleSetup()
        {
            Singleton<MenuScreensController>.Instance.ShowScreen<BattleSetupScreen>();
        }

        public static void ShowBattleEndReward()
        {
            Singleton<MenuScreensController>.Instance.ShowScreen<BattleEndRewardScreen>();
        }

        public static void ShowBattleEndSoldiersResult()
        {
            Singleton<MenuScreensController>.Instance.ShowScreen<BattleEndSoldiersResultScreen>();
        }

        public static void ShowBattleEndSoldierParameters(SoldierBattleResultData soldierBattleResult)
        {
            var screen = Singleton<MenuScreensController>.Instance.GetScreen<BattleEndSoldierParametersScreen>();
            // Setup runs before the screen is shown, so its data is ready when Show runs.
            screen.Setup(soldierBattleResult);

            Singleton<MenuScreensController>.Instance.ShowScreen<BattleEndSoldierParametersScreen>();
        }

        public static void ShowTaunt()
        {
            Singleton<MenuScreensController>.Instance.ShowScreen<TauntScreen>();
        }
    }
}
