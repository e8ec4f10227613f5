/*
 * Briefing for PvP opponents. ShowOpponent stores the initiator; only an IArena initiator turns on
 * the opponent switcher, filled from the arena's active opponents, and the arena's shield, reroll,
 * not-found and continue-failed events. Those arena events come from the arena cached in Start,
 * not from the initiator, so Start must run before ShowOpponent for the arena paths. A reroll
 * request shows a progress HUD, and the rerolled result rebuilds the switcher and redraws the
 * opponent. Attack checks availability, validates a PvP mission with a default condition, may show
 * an advertisement instead, and otherwise starts the battle.
 */
using System.Collections.Generic;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class PvpBriefingPresenter : MonoBehaviour
{
    [SerializeField]
    private PvpBriefingView view;

    [SerializeField]
    private StringSwitcher opponentsSwitcher;

    [SerializeField]
    private PvpOpponentRerollView rerollView;

    private IBattleInitiator battleInitiator;
    private OpponentData opponentData;
    private Arena arena;
    private Player player;

    private AnotherArmySoldierSlotsController SlotsController
    {
        get { return Singleton<AnotherArmySoldierSlotsController>.Instance; }
    }

    private void Start()
    {
        // The arena and player are cached once; the arena is the instance whose events and
        // opponents this screen uses.
        this.arena = GameContext.Game.Arena;
        this.player = GameContext.Game.Player;

        this.view.AttackButtonClick += this.View_AttackButtonClick;
        // The reroll view is optional; when it is not assigned, reroll wiring and setup are
        // skipped.
        if (this.rerollView)
        {
            this.rerollView.RerollButtonClick += this.RerollView_RerollButtonClick;
        }
    }

    public void ShowOpponent(IBattleInitiator battleInitiator, OpponentData selectedOponent)
    {
        this.battleInitiator = battleInitiator;
        // Only arena initiators get the switcher and the arena events; for any other initiator the
        // switcher is hidden.
        bool isArenaMission = this.battleInitiator is IArena;
        this.opponentsSwitcher.gameObject.SetActive(isArenaMission);
        if (isArenaMission)
        {
            this.InitializeSoldierSwitcher(this.arena.ActiveOpponents, selectedOponent);
        }

        // Added here directly and removed in HideOpponent, apart from the Add/RemoveEventHandlers
        // pair.
        this.SlotsController.SoldierSelected += this.SlotsController_SoldierSelected;
        this.AddEventHandlers();
        this.SetCurrentOpponent(selectedOponent);
        // Shown after SetCurrentOpponent has loaded this opponent's soldiers into the slots.
        this.SlotsController.ShowView();
    }

    public void HideOpponent()
    {
        this.RemoveEventHandlers();
        this.SlotsController.SoldierSelected -= this.SlotsController_SoldierSelected;
        this.SlotsController.HideView();
    }

    private void SetCurrentOpponent(OpponentData opponentInfo)
    {
        this.opponentData = opponentInfo;
        this.view.Show(opponentInfo.RaidOpponentData);
        this.SlotsController.SetSoldiers(opponentInfo.RaidOpponentData.Soldiers);
        if (this.rerollView)
        {
            this.rerollView.Setup(opponentInfo.RaidOpponentData.RerollBecomeAvailableCountdown);
        }
    }

    private void InitializeSoldierSwitcher(IList<OpponentData> opponents, OpponentData currentOpponent)
    {
        // One id per active opponent, in the arena's order; three active opponents give a
        // three-entry array.
        var items = new string[opponents.Count];
        for (int i = 0; i < opponents.Count; i++)
        {
            var opponentData = opponents[i];
            items[i] = opponentData.RaidOpponentData.Id;
        }

        this.opponentsSwitcher.Initialize(items);
        this.opponentsSwitcher.SetCurrentObject(currentOpponent.RaidOpponentData.Id);
    }

    private void Reroll()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        this.arena.RerollRaidOpponent(this.opponentData.RaidOpponentData.Id);
    }

    private void AddEventHandlers()
    {
        if (this.battleInitiator != null)
        {
            this.battleInitiator.InitiateBattleError += this.BattleInitiator_InitiateBattleError;
        }

        // The test is on the initiator, but the subscriptions go to the cached arena.
        if (this.battleInitiator is IArena)
        {
            this.arena.OpponentHasShieldError += this.Arena_OpponentHasShieldError;
            this.arena.RaidOpponentRerolled += this.Arena_RaidOpponentRerolled;
            this.arena.OpponentNotFoundError += this.Arena_OpponentNotFoundError;
            this.arena.BattleContinueFailed += this.Arena_BattleContinueFailed;
            this.opponentsSwitcher.MovedBackward += this.OpponentsSwitcher_Switched;
            this.opponentsSwitcher.MovedForward += this.OpponentsSwitcher_Switched;
        }
    }

    private void RemoveEventHandlers()
    {
        if (this.battleInitiator != null)
        {
            this.battleInitiator.InitiateBattleError -= this.BattleInitiator_InitiateBattleError;
        }

        // Removal tests the current initiator, so it must be the same one used when the handlers
        // were added.
        if (this.battleInitiator is IArena)
        {
            this.arena.OpponentHasShieldError -= this.Arena_OpponentHasShieldError;
            this.arena.RaidOpponentRerolled -= this.Arena_RaidOpponentRerolled;
            this.arena.OpponentNotFoundError -= this.Arena_OpponentNotFoundError;
            this.arena.BattleContinueFailed -= this.Arena_BattleContinueFailed;
            this.opponentsSwitcher.MovedBackward -= this.OpponentsSwitcher_Switched;
            this.opponentsSwitcher.MovedForward -= this.OpponentsSwitcher_Switched;
        }
    }

    private void ShowOpponentHasShieldHint()
    {
        Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("PopupConfirm", "CanNotAttackMessage"), Color.white);
    }

    private bool TryShowAdvertisement()
    {
        return LazyPersistentSingleton<GoldMultiplierAdvertisement>.Instance.TryAdvertiseMissionRewardBenefit(this.opponentData.RaidOpponentData.PossibleReward);
    }

    private void BattleInitiator_InitiateBattleError()
    {
        Logger.LogWarning("Battle log has not been received. Initialize Battle Error.", "UI");
        PersistentGenericSingleton<LoadingScreen>.Instance.Hide();
        MenuScreensController.MilitaryBase.ShowOpponentSelection(true);
    }

    private void Arena_OpponentHasShieldError()
    {
        Logger.LogWarning("Battle log has not been received. Opponent has shield error", "UI");
        PersistentGenericSingleton<LoadingScreen>.Instance.Hide();
        if (this.opponentData.RaidOpponentData != null)
        {
            // Marks the raid data unavailable before showing the hint.
            this.opponentData.RaidOpponentData.IsAvailable = false;
        }

        this.ShowOpponentHasShieldHint();
    }

    private void Arena_RaidOpponentRerolled(OpponentData opponentData)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        this.opponentData = opponentData;
        // Marks the arena's selected opponent available, then rebuilds the switcher around it
        // while drawing the opponent from the event.
        this.arena.SelectedOpponent.RaidOpponentData.IsAvailable = true;
        this.InitializeSoldierSwitcher(this.arena.ActiveOpponents, this.arena.SelectedOpponent);
        this.SetCurrentOpponent(opponentData);
    }

    private void Arena_OpponentNotFoundError()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        // Only the progress HUD started by Reroll is hidden here, followed by a hint.
        Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "Hint8"), Color.white);
    }

    private void Arena_BattleContinueFailed()
    {
        PersistentGenericSingleton<LoadingScreen>.Instance.Hide();
        // A failed continue hides the loading screen and returns to opponent selection, the same
        // as an initiator error.
        MenuScreensController.MilitaryBase.ShowOpponentSelection(true);
    }

    private void OpponentsSwitcher_Switched(string opponentId)
    {
        // The arena resolves the id and the screen redraws from the arena's SelectedOpponent.
        this.arena.SelectOpponent(opponentId);
        this.SetCurrentOpponent(this.arena.SelectedOpponent);
    }

    private void View_AttackButtonClick()
    {
        // Checked before validation; an unavailable opponent only gets the "can not attack" hint.
        if (this.opponentData.IsAvailable)
        {
            // A fresh default condition, so validation depends only on the PvP mission type and
            // the player.
            var validator = new InitMissionValidator(new InitMissionCondition(), this.player);
            var result = validator.Validate(MissionType.Pvp);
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
        else
        {
            this.ShowOpponentHasShieldHint();
        }
    }

    private void RerollView_RerollButtonClick()
    {
        this.Reroll();
    }

    private void SlotsController_SoldierSelected(ISoldier soldier)
    {
        IList<ISoldier> squad = this.opponentData.RaidOpponentData.Soldiers;
        // The opponent's availability is passed on, so the soldier preview refuses attack the same
        // way this screen does.
        MenuScreensController.MilitaryBase.ShowOpponentSoldier(this.battleInitiator, MissionType.Pvp, soldier, squad, this.opponentData.RaidOpponentData.PossibleReward, this.opponentData.IsAvailable);
    }
}
