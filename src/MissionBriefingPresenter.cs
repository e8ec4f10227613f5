/*
 * Briefing for missions described by a MissionVisulaizationData: shows the selected mission's
 * briefing with its VIP status and its enemies in the shared slots controller. The mission
 * switcher is visible only when the data allows several available missions, and a switch is
 * handled only for Farm and VipCampaignChain initiators. Those paths write the new selection to
 * the briefing screen's data, select it on the player's farm or campaign chain, and redraw. The
 * briefing is redrawn on VIP and soldier status changes. Attack validates with the selected
 * mission's init condition, may show an advertisement instead, and otherwise starts the battle; on
 * an initiator error the screen goes back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class MissionBriefingPresenter : MonoBehaviour
{
    [SerializeField]
    private MissionBriefingView view;

    [SerializeField]
    private StringSwitcher opponentsSwitcher;

    private IBattleInitiator battleInitiator;
    /// <summary>
    /// SetFarm and SetVipCampaignMission write the new selection to the MissionBriefingScreen's
    /// MissionData, not to this field, while the handlers here read SelectedMission from this
    /// field.
    /// </summary>
    private MissionVisulaizationData missionData;

    private AnotherArmySoldierSlotsController SlotsController
    {
        get { return Singleton<AnotherArmySoldierSlotsController>.Instance; }
    }

    private Player Player
    {
        get { return GameContext.Game.Player; }
    }

    private void Awake()
    {
        this.view.AttackInitiated += this.View_AttackInitiated;
        this.view.BackButtonClick += this.View_BackButtonClick;
    }

    public void ShowView(MissionVisulaizationData missionData)
    {
        this.missionData = missionData;
        this.battleInitiator = missionData.BattleInitiator;
        // The switcher is set up before the first draw, and it is hidden when switching is
        // disabled.
        this.InitializeSoldierSwitcher(missionData.AllMissions, missionData.SelectedMission, missionData.CanHaveMultipleAvailableMissions);
        this.ShowMission(missionData.SelectedMission);
        this.AddEventHandlers();
    }

    public void HideView()
    {
        this.SlotsController.HideView();
        this.RemoveEventHandlers();
    }

    private void AddEventHandlers()
    {
        this.SlotsController.SoldierSelected += this.SlotsController_SoldierSelected;
        this.opponentsSwitcher.MovedBackward += this.OpponentsSwitcher_Switched;
        this.opponentsSwitcher.MovedForward += this.OpponentsSwitcher_Switched;

        this.battleInitiator.InitiateBattleError += this.BattleInitiator_InitiateBattleError;
        this.Player.VipSubscriptionChanged += this.Player_VipSubscriptionChanged;
        this.Player.Army.SoldierStatusChanged += this.Army_SoldierStatusChanged;
    }

    private void RemoveEventHandlers()
    {
        this.battleInitiator.InitiateBattleError -= this.BattleInitiator_InitiateBattleError;
        this.Player.VipSubscriptionChanged -= this.Player_VipSubscriptionChanged;
        this.Player.Army.SoldierStatusChanged -= this.Army_SoldierStatusChanged;
        this.opponentsSwitcher.MovedBackward -= this.OpponentsSwitcher_Switched;
        this.opponentsSwitcher.MovedForward -= this.OpponentsSwitcher_Switched;

        if (this.SlotsController)
        {
            this.SlotsController.SoldierSelected -= this.SlotsController_SoldierSelected;
        }
    }

    private void InitializeSoldierSwitcher(IEnumerable<MissionSummary> missions, MissionSummary selectedMission, bool isSwitchingEnabled)
    {
        // When switching is disabled the switcher is hidden and gets no items.
        this.opponentsSwitcher.gameObject.SetActive(isSwitchingEnabled);
        if (isSwitchingEnabled)
        {
            var switcherItems = new List<string>();
            foreach (var mission in missions)
            {
                switcherItems.Add(mission.Id);
            }

            this.opponentsSwitcher.Initialize(switcherItems);
            this.opponentsSwitcher.SetCurrentObject(selectedMission.Id);
        }
    }

    private void ShowMission(MissionSummary missionSummary)
    {
        this.ShowBriefingView(missionSummary);
        this.ShowSoldiers(missionSummary);
    }

    private void ShowBriefingView(MissionSummary missionSummary)
    {
        // The VIP check depends only on the mission type and the player, not on which mission is
        // selected.
        bool isVipConditionSuccess = InitMissionValidator.CheckVipCondition(this.missionData.MissionType, this.Player);
        this.view.SetupView(missionSummary, vipConditionSuccess: isVipConditionSuccess);
    }

    private void ShowSoldiers(MissionSummary missionSummary)
    {
        // Replaces the soldiers in the shared slots controller with this mission's enemies before
        // the view is shown.
        this.SlotsController.SetSoldiers(missionSummary.Enemies);
        this.SlotsController.ShowView();
    }

    private bool TryShowAdvertisement()
    {
        // Returns true when an advertisement is shown; attack then stops there.
        return LazyPersistentSingleton<GoldMultiplierAdvertisement>.Instance.TryAdvertiseMissionRewardBenefit(this.missionData.SelectedMission.Reward);
    }

    private void SlotsController_SoldierSelected(ISoldier soldier)
    {
        var squad = this.missionData.SelectedMission.Enemies.Select(e => e.Soldier);
        // These missions always pass true, so the soldier preview never shows the "can not attack"
        // hint for them.
        MenuScreensController.MilitaryBase.ShowOpponentSoldier(
            this.battleInitiator, this.missionData.MissionType, soldier, squad, this.missionData.SelectedMission.Reward, isOpponentAvailable: true);
    }

    private void View_BackButtonClick()
    {
        Singleton<MenuScreensController>.Instance.Back();
    }

    private void View_AttackInitiated()
    {
        // Validation uses the selected mission's own init condition together with the data's
        // mission type.
        InitMissionValidator validator = new InitMissionValidator(this.missionData.SelectedMission.InitCondition, this.Player);
        InitMissionValidationResult result = validator.Validate(this.missionData.MissionType);
        if (result.IsValid)
        {
            if (!TryShowAdvertisement())
            {
                PersistentGenericSingleton<LoadingScreen>.Instance.Show();
                this.battleInitiator.InitiateBattle();
            }
        }
        else
        {
            Singleton<UIHintController>.Instance.ShowHint(result.ErrorMessage, Color.white);
        }
    }

    private void BattleInitiator_InitiateBattleError()
    {
        PersistentGenericSingleton<LoadingScreen>.Instance.Hide();
        // Unlike the PvP and ladder presenters, an error goes back one screen instead of opening
        // opponent selection.
        Singleton<MenuScreensController>.Instance.Back();
    }

    private void OpponentsSwitcher_Switched(string missionId)
    {
        // Farm is tested first; an initiator that is neither a Farm nor a VipCampaignChain ignores
        // the switch.
        var farm = this.battleInitiator as Farm;
        if (farm != null)
        {
            SetFarm(missionId);
            return;
        }

        var campaignChain = this.battleInitiator as VipCampaignChain;
        if (campaignChain != null)
        {
            SetVipCampaignMission(missionId);
        }
    }

    private void Player_VipSubscriptionChanged(VipSubscriptionChangedEventArgs vipSubscriptionChangedEventArgs)
    {
        // Both this and the soldier status handler only redraw the briefing; the slots and enemies
        // are left as they are.
        this.ShowBriefingView(this.missionData.SelectedMission);
    }

    private void Army_SoldierStatusChanged(SoldierStateChangedEventArgs e)
    {
        this.ShowBriefingView(this.missionData.SelectedMission);
    }

    private void SetVipCampaignMission(string missionId)
    {
        var vipCampaignChain = GameContext.Game.Player.VipCampaignChain;
        // FirstOrDefault returns null when no mission in AllMissions has this id.
        var campaign = this.missionData.AllMissions.FirstOrDefault(mission => mission.Id == missionId);
        var missionBriefingScreen = Singleton<MenuScreensController>.Instance.GetScreen<MissionBriefingScreen>();
        missionBriefingScreen.MissionData.SelectedMission = campaign;
        // The selection is made on the player's campaign chain from GameContext; the type test
        // above only chooses the branch.
        vipCampaignChain.SelectMission(missionId);
        this.ShowMission(campaign);
    }

    private void SetFarm(string missionId)
    {
        var farm = GameContext.Game.Player.Farm;
        var mission = this.missionData.AllMissions.FirstOrDefault(item => item.Id == missionId);
        var missionBriefingScreen = Singleton<MenuScreensController>.Instance.GetScreen<MissionBriefingScreen>();
        missionBriefingScreen.MissionData.SelectedMission = mission;
        // As with the campaign branch, the selection goes to the player's own Farm instance.
        farm.SelectMission(missionId);
        this.ShowMission(mission);
    }
}
