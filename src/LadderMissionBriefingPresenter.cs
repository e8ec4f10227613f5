/*
 * Briefing for ladder opponents: shows the current opponent's enemy army in the shared slots
 * controller, lets the player step through the opponents, and starts the battle. ShowView casts
 * the initiator to Ladder, fills the switcher with the active opponents whose required start rank
 * the player meets, draws the given opponent and subscribes; HideView unsubscribes and hides the
 * slots. A switch is accepted only if the target passes the same rank and activity filter, and it
 * selects that mission on the ladder before redrawing. Attack validates against the opponent's own
 * init condition, may show an advertisement instead, and otherwise selects the mission and starts
 * the battle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class LadderMissionBriefingPresenter : MonoBehaviour
{
    [SerializeField]
    private LadderMissionBriefingView view;

    [SerializeField]
    private StringSwitcher opponentsSwitcher;

    private Player player;
    /// <summary>
    /// Held as Ladder rather than IBattleInitiator because GetLadders, GetLadder and SelectMission
    /// are called on it.
    /// </summary>
    private Ladder battleInitiator;
    /// <summary>
    /// Opponent now on screen; attack, soldier preview, advertisement and leaderboard all read it.
    /// </summary>
    private LadderOpponent ladderOpponent;

    private AnotherArmySoldierSlotsController SlotsController
    {
        get { return Singleton<AnotherArmySoldierSlotsController>.Instance; }
    }

    private void Awake()
    {
        this.player = GameContext.Game.Player;
        this.view.AttackButtonClick += this.View_AttackButtonClick;
        this.view.HomeButtonClick += this.View_HomeButtonClick;
        this.view.LeaderboardButtonClick += this.View_LeaderboardButtonClick;
    }

    public void ShowView(LadderOpponent opponent, IBattleInitiator initiator)
    {
        // An explicit cast, so any initiator that is not a Ladder throws InvalidCastException
        // here.
        this.battleInitiator = (Ladder)initiator;
        var ladders = this.battleInitiator.GetLadders();
        this.InitializeOpponentSwitcher(ladders, opponent);
        this.SetCurrentOpponent(opponent);
        this.AddEventHandlers();
    }

    public void HideView()
    {
        this.RemoveEventHandlers();
        this.SlotsController.HideView();
    }

    private void SetCurrentOpponent(LadderOpponent opponent)
    {
        this.ladderOpponent = opponent;
        this.ShowOpponentArmy(opponent.Mission);
        this.view.SetupView(opponent);
    }

    private void ShowOpponentArmy(MissionSummary missionSummary)
    {
        this.SlotsController.SetSoldiers(missionSummary.Enemies);
        this.SlotsController.ShowView();
    }

    private void InitializeOpponentSwitcher(IList<LadderOpponent> opponents, LadderOpponent currentOpponent)
    {
        // Capacity is the full opponent count; the filtered list may be shorter.
        var switcherItems = new List<string>(opponents.Count);
        foreach (var opponentData in opponents)
        {
            // For example, a player of rank 5 does not see an opponent with RequiredStartRank 7,
            // and an inactive opponent is left out whatever the rank.
            if (opponentData.IsActive && this.player.Rank >= opponentData.RequiredStartRank)
            {
                switcherItems.Add(opponentData.Id);
            }
        }

        this.opponentsSwitcher.Initialize(switcherItems);
        this.opponentsSwitcher.SetCurrentObject(currentOpponent.Id);
    }

    private void AddEventHandlers()
    {
        this.battleInitiator.InitiateBattleError += this.BattleInitiator_InitiateBattleError;
        this.opponentsSwitcher.MovedBackward += this.OpponentsSwitcher_Switched;
        this.opponentsSwitcher.MovedForward += this.OpponentsSwitcher_Switched;
        this.SlotsController.SoldierSelected += this.SlotsController_SoldierSelected;
    }

    private void RemoveEventHandlers()
    {
        this.battleInitiator.InitiateBattleError -= this.BattleInitiator_InitiateBattleError;
        this.opponentsSwitcher.MovedBackward -= this.OpponentsSwitcher_Switched;
        this.opponentsSwitcher.MovedForward -= this.OpponentsSwitcher_Switched;

        // Tests the slots controller before unsubscribing from it, while the handlers above are
        // removed unconditionally.
        if (this.SlotsController)
        {
            this.SlotsController.SoldierSelected -= this.SlotsController_SoldierSelected;
        }
    }

    private bool TryShowAdvertisement()
    {
        // Returns true when an advertisement is shown, in which case attack neither shows loading
        // nor starts the battle.
        return LazyPersistentSingleton<GoldMultiplierAdvertisement>.Instance.TryAdvertiseMissionRewardBenefit(this.ladderOpponent.Mission.Reward);
    }

    private void View_HomeButtonClick()
    {
        Singleton<MenuScreensController>.Instance.Back();
    }

    private void View_AttackButtonClick()
    {
        // Validation uses the current opponent's own mission init condition.
        var validator = new InitMissionValidator(this.ladderOpponent.Mission.InitCondition, this.player);
        var result = validator.Validate(MissionType.Ladder);
        if (result.IsValid)
        {
            if (!TryShowAdvertisement())
            {
                PersistentGenericSingleton<LoadingScreen>.Instance.Show();
                this.InitiateMission();
            }
        }
        else
        {
            Singleton<UIHintController>.Instance.ShowHint(result.ErrorMessage, Color.white);
        }
    }

    private void InitiateMission()
    {
        // The mission is selected again right before starting, so the battle is against the
        // opponent now on screen.
        this.battleInitiator.SelectMission(this.ladderOpponent.Id);
        this.battleInitiator.InitiateBattle();
    }

    private void SlotsController_SoldierSelected(ISoldier soldier)
    {
        // Selecting a soldier also selects this opponent's mission, so an attack started from the
        // soldier preview targets it.
        this.battleInitiator.SelectMission(this.ladderOpponent.Id);
        var squad = this.ladderOpponent.Mission.Enemies.Select(e => e.Soldier);
        // The preview allows attack only when this ladder opponent is active.
        MenuScreensController.MilitaryBase.ShowOpponentSoldier(this.battleInitiator, MissionType.Ladder, soldier, squad, this.ladderOpponent.Mission.Reward, isOpponentAvailable: this.ladderOpponent.IsActive);
    }

    private void OpponentsSwitcher_Switched(string opponentId)
    {
        var opponent = this.battleInitiator.GetLadder(opponentId);
        // Re-applies the switcher filter; an unknown, inactive or rank-locked id leaves the
        // current opponent unchanged.
        if (opponent != null && opponent.IsActive && this.player.Rank >= opponent.RequiredStartRank)
        {
            this.battleInitiator.SelectMission(opponentId);
            this.SetCurrentOpponent(opponent);
        }
    }

    private void View_LeaderboardButtonClick()
    {
        PopupManager.ShowLadderBoard(this.ladderOpponent);
    }

    private void BattleInitiator_InitiateBattleError()
    {
        PersistentGenericSingleton<LoadingScreen>.Instance.Hide();
        // After hiding the loading screen, the player returns to opponent selection.
        MenuScreensController.MilitaryBase.ShowOpponentSelection(false);
    }
}
