/*
 * Drives the opponent-selection world map. While the view is enabled it listens to arena, farm,
 * boss, ladder, login and scanner events and fills the view with one settings object per mission
 * button. With a rescan, it requests opponents and repeats the map scan until the arena answers,
 * then rebuilds every button; without one, it shows the buttons at once. isShowUpcommingMission
 * records whether a countdown-only PvP or farm button is on screen, so that later arena or farm
 * updates trigger a fresh scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Dranera.PocketTroopers;

public sealed class OpponentSelectionPresenter : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private OpponentSelectionView view;

    /// <summary>
    /// False only from RequestOpponents until the arena answers; while it is false, each finished
    /// scan starts another scan.
    /// </summary>
    private bool isOpponentsRequestHandled;
    /// <summary>
    /// Set when a countdown-only PvP or farm button is shown, and cleared at the start of each
    /// ShowBattles pass.
    /// </summary>
    private bool isShowUpcommingMission;
    /// <summary>
    /// Mission types the config reports as newly available at the current campaign mission; these
    /// get coming-soon buttons when no real missions of that type exist.
    /// </summary>
    private List<MissionType> newMissionTypes = new List<MissionType>();

    #endregion

    #region Properties

    public bool IsRescanCompleted
    {
        get
        {
            return !this.MapScanner.IsScanning;
        }
    }

    private Game Game
    {
        get
        {
            return GameContext.Game;
        }
    }

    private Arena Arena
    {
        get
        {
            return this.Game.Arena;
        }
    }

    private Bosses Bosses
    {
        get 
        { 
            return this.Game.Player.Bosses;
        }
    }

    private Ladder Ladder
    {
        get 
        { 
            return this.Game.Player.Ladder; 
        }
    }

    private Farm Farm
    {
        get 
        { 
            return this.Game.Player.Farm; 
        } 
    }

    private Campaign Campaign
    {
        get
        {
            return this.Game.Player.Campaign;
        }
    }

    private VipCampaignChain VipCampaign
    {
        get
        {
            return this.Game.Player.VipCampaignChain;
        }
    }

    private MapScanner MapScanner
    {
        get
        {
            return Singleton<MapScanner>.Instance;
        }
    }

    private MilitaryBaseCameraManager CameraManager
    {
        get
        {
            return Singleton<MilitaryBaseCameraManager>.Instance;
        }
    }

    #endregion

    #region Methods

    private void Start()
    {
        this.view.HomeButtonClicked += View_HomeButtonClick;
    }

    public void EnableView(bool isRescanNecessary)
    {
        this.MapScanner.SwitchMap(BattleTableMapType.WorldMap);

        AddEventHandlers();

        if (isRescanNecessary)
        {
            RequestOpponents();
        }
        else 
        {
            ShowBattles();
        }
    }

    public void DisableView()
    {
        this.isOpponentsRequestHandled = true;

        this.view.HideMapButtons();

        RemoveEventHandlers();
    }

    /// <summary>
    /// Subscribes before NavigateTo so the handler is in place when the camera arrives; the handler
    /// removes itself and then opens the room screen.
    /// </summary>
    public void NaviageToCommandCenter()
    {
        this.CameraManager.CameraAnchored += CameraManager_CameraAnchored;

        Singleton<MenuScreensController>.Instance.HideCurrentScreen();
        this.CameraManager.NavigateTo(MilitaryBaseCameraAnchorId.CommandCenter);
    }

    private void AddEventHandlers()
    {
        this.Game.AuthorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
        this.Arena.OpponentsReceivedSuccessfully += Arena_OpponentsRequestHandled;
        this.Arena.OpponentNotFoundError += Arena_OpponentsRequestHandled;
        this.Farm.Updated += Farm_Updated;
        this.Bosses.BossMissionsChanged += Bosses_BossMissionsChanged;
        this.Ladder.LadderMissionsChanged += Ladder_LadderMissionsChanged;
        this.MapScanner.ScanFinished += MapScanner_ScanFinished;
    }

    private void RemoveEventHandlers()
    {
        this.Game.AuthorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
        this.Arena.OpponentsReceivedSuccessfully -= Arena_OpponentsRequestHandled;
        this.Arena.OpponentNotFoundError -= Arena_OpponentsRequestHandled;
        this.Farm.Updated -= Farm_Updated;
        this.Bosses.BossMissionsChanged -= Bosses_BossMissionsChanged;
        this.Ladder.LadderMissionsChanged -= Ladder_LadderMissionsChanged;
        this.MapScanner.ScanFinished -= MapScanner_ScanFinished;
    }

    /// <summary>
    /// The upcoming flag is cleared first so that only this pass's PvP or farm step can set it
    /// again. New mission types are refreshed before the per-type steps, because those steps read
    /// them to choose coming-soon buttons.
    /// </summary>
    private void ShowBattles()
    {
        isShowUpcommingMission = false;

        UpdateNewMissionTypes();

        ShowPvpOpponents();
        ShowCampaign();
        ShowFarmMissions();
        ShowBossesMissions();
        ShowLadders();
        ShowVipCampaign();

        LazyPersistentSingleton<NewMissionsStorage>.Instance.SetAsViewedAvailableMissions();
    }

    private void UpdateNewMissionTypes()
    {
        string currentMissionId = this.Game.Player.Campaign.CurrentMissionId;
        var gameConfigProvider = new GameConfigProvider();
        this.newMissionTypes = gameConfigProvider.GetNewAvailableMissionTypes(currentMissionId);
    }

    /// <summary>
    /// Clearing the flag before asking the arena makes MapScanner_ScanFinished keep rescanning
    /// until Arena_OpponentsRequestHandled sets it again.
    /// </summary>
    private void RequestOpponents()
    {
        this.isOpponentsRequestHandled = false;
        this.Arena.GetBattleOpponents();
        UpdateMap();
    }

    private void UpdateMap()
    {
        // Buttons are hidden before scanning; a scan that is already running is left alone rather
        // than restarted.
        this.view.HideMapButtons();

        if (!MapScanner.IsScanning)
        {
            MapScanner.StartScan();
        }
    }

    private void ShowPvpOpponents()
    {
        IList<OpponentData> opponents = this.Arena.ActiveOpponents;

        if (opponents.Count > 0)
        {
            for (int i = 0; i < opponents.Count; i++)
            {
                var data = new PvpButtonSettings(opponents[i], this.Arena.UpcomingMissionCountdown);
                this.view.ShowButton(data);
            }
        }      
        else if (newMissionTypes.Contains(MissionType.Pvp))
        {
            this.view.ShowButton(new PvpButtonSettings());
        }
        else 
        {
            if (IsNeedShowUpcomingPvp())
            {
                isShowUpcommingMission = true;
                this.view.ShowButton(new PvpButtonSettings(null, this.Arena.UpcomingMissionCountdown));
            }
        }
    }

    private void ShowCampaign()
    {
        // Adding 1 turns the index into the number shown on the button, so index 0 shows as 1.
        int currentMission = this.Campaign.CurrentMissionIndex + 1;
        var data = new CampaignButtonsSettings(this.Campaign.Name,
            currentMission,
            this.Campaign.MissionsCount);
        this.view.ShowButton(data);
    }

    private void ShowFarmMissions()
    {
        IList<MissionSummary> farmMissions = this.Farm.GetMissions();

        if (farmMissions.Any())
        {
            for (int i = 0; i < farmMissions.Count; i++)
            {
                MissionSummary mission = farmMissions[i];
                var data = new FarmButtonSettings(mission.Name, mission.Id, this.Farm.UpcomingMissionCountdown);
                this.view.ShowButton(data);
            }
        }
        else if (newMissionTypes.Contains(MissionType.Farm))
        {
            this.view.ShowButton(new FarmButtonSettings());
        }
        else 
        {
            if (IsNeedShowUpcomingFarm())
            {
                isShowUpcommingMission = true;
                this.view.ShowButton(new FarmButtonSettings(string.Empty, string.Empty, this.Farm.UpcomingMissionCountdown));
            }
        }
    }

    private void ShowBossesMissions()
    {
        // With no boss missions, a newly available boss type gets a coming-soon button and any
        // other case may get a progress button. The early return keeps the per-boss loop for when
        // missions exist.
        if (!this.Bosses.HasMissions)
        {
            if (newMissionTypes.Contains(MissionType.Boss))
            {
                this.view.ShowButton(new BossButtonSettings());
            }
            else
            {
                TryShowUpcomingBossButtonSettings();
            }

            return;
        }

        var bosses = this.Bosses.GetBosses();

        foreach (BossOpponent boss in bosses)
        {
            this.view.ShowButton(new BossButtonSettings(boss));
        }
    }

    private void ShowLadders()
    {
        var ladders = this.Ladder.GetLadders();

        // Invisible ladders are skipped, and the coming-soon button appears only when the list is
        // empty, so a list of only hidden ladders shows nothing.
        if (ladders.Any())
        {
            foreach (var ladder in ladders)
            {
                if (ladder.IsVisible)
                {
                    this.view.ShowButton(new LadderButtonSettings(ladder));
                }
            }
        }
        else if (newMissionTypes.Contains(MissionType.Ladder))
        {
            this.view.ShowButton(new LadderButtonSettings());
        }
    }

    private void ShowVipCampaign()
    {
        // Existing VIP buttons are removed first, so repeated calls leave at most one from this
        // method.
        view.HideMissionButtons(MissionType.VipCampaign);

        if (VipCampaign.IsInitialized)
        {
            view.ShowButton(new VipCampaignButtonSettings());
        }
        else if (newMissionTypes.Contains(MissionType.VipCampaign))
        {
            var settings = new VipCampaignButtonSettings(true);
            view.ShowButton(settings);
        }
    }

    private void TryShowUpcomingBossButtonSettings()
    {
        var gameConfigProvider = new GameConfigProvider();
        int bossPossibilityCondition = gameConfigProvider.GetBossWonAttacksCondition();
        // DayOfWeek runs from 0 (Sunday) to 6, so the shift is 0, 1 or 2 and differenceRange is 2
        // to 4. With a condition of 10 on a Friday (5 % 3 = 2, range 4), the button shows from 6
        // wins; on a Wednesday (range 2) it shows from 8. DateTime.Now ties this to the device's
        // local day.
        int dayShift = (int)DateTime.Now.DayOfWeek % 3;
        int differenceRange = 2 + dayShift;

        if (this.Bosses.WinsCountAfterBoss >= bossPossibilityCondition - differenceRange)
        {
            var bossButtonSettings = new BossButtonSettings(this.Bosses.WinsCountAfterBoss, differenceRange);
            this.view.ShowButton(bossButtonSettings);
        }
    }

    /// <summary>
    /// False unless PvP is unlocked. With farm locked, any positive arena countdown qualifies. With
    /// farm unlocked, it qualifies only if the farm has no missions and the arena timer is positive
    /// and shorter than the farm's; for example, arena 5 min and farm 10 min give true.
    /// </summary>
    private bool IsNeedShowUpcomingPvp()
    {
        var gameConfigProvider = new GameConfigProvider();

        if (gameConfigProvider.IsMissionTypeUnlocked(MissionType.Pvp))
        {
            TimeSpan arenaTimeRemaining = this.Arena.UpcomingMissionCountdown.TimeRemaining;

            if (gameConfigProvider.IsMissionTypeUnlocked(MissionType.Farm))
            {
                if (Farm.GetMissions().Count == 0)
                {
                    var upcomingFarmCountdown = Farm.UpcomingMissionCountdown;
                    return upcomingFarmCountdown.TimeRemaining > arenaTimeRemaining && arenaTimeRemaining > System.TimeSpan.Zero;
                }
            }
            else
            {
                return arenaTimeRemaining > System.TimeSpan.Zero;
            }
        }

        return false;
    }

    /// <summary>
    /// Mirrors IsNeedShowUpcomingPvp using Arena.OpponentsCount: the farm qualifies when its timer
    /// is positive and strictly shorter than the arena's. With equal timers neither check passes,
    /// so no upcoming button shows.
    /// </summary>
    private bool IsNeedShowUpcomingFarm()
    {
        var gameConfigProvider = new GameConfigProvider();

        if (gameConfigProvider.IsMissionTypeUnlocked(MissionType.Farm))
        {
            TimeSpan farmTimeRemaining = this.Farm.UpcomingMissionCountdown.TimeRemaining;

            if (gameConfigProvider.IsMissionTypeUnlocked(MissionType.Pvp))
            {
                if (this.Arena.OpponentsCount == 0)
                {
                    var upcomingArenaCountdown = Arena.UpcomingMissionCountdown;
                    return farmTimeRemaining < upcomingArenaCountdown.TimeRemaining && farmTimeRemaining > System.TimeSpan.Zero;
                }
            }
            else 
            {
                return farmTimeRemaining > System.TimeSpan.Zero;
            }
        }

        return false;
    }

    private void View_HomeButtonClick()
    {
        NaviageToCommandCenter();
    }

    private void CameraManager_CameraAnchored(CameraAnchor anchor)
    {
        this.CameraManager.CameraAnchored -= CameraManager_CameraAnchored;

        MenuScreensController.MilitaryBase.ShowRoomScreen();
    }

    /// <summary>
    /// The scan keeps repeating while the opponents request is pending; buttons are rebuilt only
    /// once it has been answered.
    /// </summary>
    private void MapScanner_ScanFinished()
    {
        if (isOpponentsRequestHandled)
        {
            ShowBattles();
        }
        else
        {
            MapScanner.StartScan();
        }
    }

    private void Bosses_BossMissionsChanged(Bosses bosses)
    {
        this.view.HideMissionButtons(MissionType.Boss);
        ShowBossesMissions();
    }

    private void Ladder_LadderMissionsChanged(Ladder ladder)
    {
        this.view.HideMissionButtons(MissionType.Ladder);
        ShowLadders();
    }

    /// <summary>
    /// The first reply after a request only marks it handled, which lets the scan loop end. A later
    /// reply while a countdown-only button is up hides the buttons and rescans.
    /// </summary>
    private void Arena_OpponentsRequestHandled()
    {
        if (isOpponentsRequestHandled && isShowUpcommingMission)
        {
            UpdateMap();
        }

        isOpponentsRequestHandled = true;
    }

    /// <summary>
    /// Farm changes matter only while a countdown-only button is up; otherwise the current buttons
    /// stay.
    /// </summary>
    private void Farm_Updated()
    {
        if (isShowUpcommingMission)
        {
            UpdateMap();
        }
    }

    /// <summary>
    /// A new login fetches opponents again and restarts the scan flow.
    /// </summary>
    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        RequestOpponents();
    }

    #endregion
}
