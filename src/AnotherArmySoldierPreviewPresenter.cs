/*
 * Shows one soldier from another army in detail: identity, active skill slots, stats compared
 * against the combined active skills of the enemy squad, and a battle start panel. Start wires the
 * view buttons once and hands this screen's slot switcher to the shared slots controller. Setup
 * stores the squad, initiator, availability, reward and mission type, subscribes to slot selection
 * and to initiator and player events, and then draws the soldier. ResetPresenterOptions undoes
 * exactly those subscriptions and hides the shared slots view, so it must run before the next
 * Setup. Pressing attack checks availability, then mission validation, then an optional
 * advertisement, and only then shows the loading screen and starts the battle.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class AnotherArmySoldierPreviewPresenter : MonoBehaviour
{
    [SerializeField]
    private SoldierIdentityInfoView identityInfoView;

    [SerializeField]
    private BattleInitiationView battleInitiationView;

    [SerializeField]
    private UIEventButton backButton;

    [SerializeField]
    private ActiveSkillsView skillsView;

    [SerializeField]
    private OpponentStatsView opponentStatsView;

    [SerializeField]
    private SoldierSlotsSwitcher soldierSlotsSwitcher;

    /// <summary>
    /// Soldier currently on screen, replaced each time ShowSoldier runs, including when a different
    /// slot is picked.
    /// </summary>
    private ISoldier soldier;
    /// <summary>
    /// Enemy squad whose active skills are pooled for the stats view; Setup rejects a null squad
    /// through AssertUtils.
    /// </summary>
    private IEnumerable<ISoldier> squad;
    /// <summary>
    /// May be null, which turns the screen into a view-only preview: the battle panel is hidden and
    /// no initiator events are subscribed.
    /// </summary>
    private IBattleInitiator battleInitiator;
    /// <summary>
    /// When false, attack skips validation and only shows the "can not attack" hint.
    /// </summary>
    private bool isOpponentAvailable;
    private MissionType missionType;
    private PlayerReward reward;

    private MenuScreensController ScreensController
    {
        get { return Singleton<MenuScreensController>.Instance; }
    }

    private AnotherArmySoldierSlotsController SlotsController
    {
        get { return Singleton<AnotherArmySoldierSlotsController>.Instance; }
    }

    private Player Player
    {
        get { return GameContext.Game.Player; }
    }

    private void Start()
    {
        this.skillsView.SkillSelected += this.SkillsView_SkillSelected;
        this.battleInitiationView.AttackInitiated += this.BattelInitiationView_AttackInitiated;
        this.backButton.Click += this.BackButton_Click;
        // The slots controller is a singleton shared with the other briefing presenters; here it
        // is bound to this screen's own switcher.
        this.SlotsController.Initialize(this.soldierSlotsSwitcher);
    }

    public void Setup(ISoldier soldier, IEnumerable<ISoldier> squad, IBattleInitiator battleInitiator, bool isOpponentAvailable, PlayerReward reward, MissionType missionType)
    {
        AssertUtils.NotNull(squad, "squad");
        this.battleInitiator = battleInitiator;
        this.isOpponentAvailable = isOpponentAvailable;
        this.squad = squad;
        this.missionType = missionType;
        this.reward = reward;
        // A null initiator hides the battle panel; Player_VipSubscriptionChanged also returns
        // early in this case, so the panel stays hidden.
        if (battleInitiator == null)
        {
            this.battleInitiationView.Hide();
        }
        else
        {
            this.ShowBattleInitiationView();
        }

        // Each Setup adds these handlers again, and C# events keep duplicates, so without a
        // ResetPresenterOptions in between every event would fire the handler twice.
        this.SlotsController.SoldierSelected += this.SlotsController_SoldierSelected;
        this.AddEventHandlers();
        // Drawn last because ShowSoldier reads the squad stored above.
        this.ShowSoldier(soldier);
    }

    public void ResetPresenterOptions()
    {
        this.SlotsController.SoldierSelected -= this.SlotsController_SoldierSelected;
        this.SlotsController.HideView();
        this.SlotsController.ResetCamera();
        this.RemoveEventHandlers();
    }

    private void ShowBattleInitiationView()
    {
        // VIP status is recomputed from the player's current state, which is why a subscription
        // change re-runs this method.
        bool isVipConditionSuccess = InitMissionValidator.CheckVipCondition(this.missionType, this.Player);
        this.battleInitiationView.Show(isVipConditionSuccess);
    }

    private void ShowSoldier(ISoldier soldier)
    {
        AssertUtils.NotNull(soldier, "soldier");
        this.soldier = soldier;
        this.identityInfoView.Show(this.soldier);
        this.skillsView.Initialize(soldier.ActiveSkillSlots);
        this.SlotsController.ShowView();
        // Deferred SelectMany that flattens every squad member's active skills; three soldiers
        // with two skills each give six entries.
        var enemySkills = this.squad.SelectMany(s => s.ActiveSkills);
        this.opponentStatsView.Show(soldier.Class, soldier, soldier.ActiveSkills, enemySkills);
    }

    private void ShowOpponentHasShieldHint()
    {
        var message = Loc.GetTranslation("PopupConfirm", "CanNotAttackMessage");
        Singleton<UIHintController>.Instance.ShowHint(message, Color.white);
    }

    private void AddEventHandlers()
    {
        if (this.battleInitiator != null)
        {
            this.battleInitiator.InitiateBattleError += this.BattleInitiator_InitiateBattleError;
        }

        // Only arena initiators raise the shield error; for any other initiator the cast yields
        // null and this step is skipped.
        var arena = this.battleInitiator as IArena;
        if (arena != null)
        {
            arena.OpponentHasShieldError += this.Arena_OpponentHasShieldError;
        }

        // Subscribed even without an initiator; the handler itself checks for null.
        this.Player.VipSubscriptionChanged += this.Player_VipSubscriptionChanged;
    }

    private void RemoveEventHandlers()
    {
        if (this.battleInitiator != null)
        {
            this.battleInitiator.InitiateBattleError -= this.BattleInitiator_InitiateBattleError;
        }

        // Removal relies on battleInitiator still holding the instance from Setup, so the handlers
        // that were added are the ones removed.
        var arena = this.battleInitiator as IArena;
        if (arena != null)
        {
            arena.OpponentHasShieldError -= this.Arena_OpponentHasShieldError;
        }

        this.Player.VipSubscriptionChanged -= this.Player_VipSubscriptionChanged;
    }

    private bool TryShowAdvertisement()
    {
        // Returns true when an advertisement is shown; the attack handler then does nothing more
        // on this press.
        return LazyPersistentSingleton<GoldMultiplierAdvertisement>.Instance.TryAdvertiseMissionRewardBenefit(this.reward);
    }

    private void Player_VipSubscriptionChanged(VipSubscriptionChangedEventArgs vipSubscriptionChangedEventArgs)
    {
        if (this.battleInitiator == null)
        {
            return;
        }

        this.ShowBattleInitiationView();
    }

    private void SlotsController_SoldierSelected(ISoldier soldier)
    {
        this.ShowSoldier(soldier);
    }

    private void SkillsView_SkillSelected(Skill skill)
    {
        PopupManager.ShowSkillInfo(skill, null, null, false);
    }

    private void BackButton_Click()
    {
        this.ScreensController.Back();
    }

    private void BattelInitiationView_AttackInitiated()
    {
        if (this.isOpponentAvailable)
        {
            // Uses a fresh default InitMissionCondition, so validation depends only on the mission
            // type and the player.
            var validator = new InitMissionValidator(new InitMissionCondition(), this.Player);
            var result = validator.Validate(missionType);
            if (result.IsValid)
            {
                if (!TryShowAdvertisement())
                {
                    // The loading screen is shown before InitiateBattle so that either error
                    // handler can hide it again.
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

    private void BattleInitiator_InitiateBattleError()
    {
        Logger.LogWarning("Battle log has not been received. Initialize Battle Error.", "UI");
        PersistentGenericSingleton<LoadingScreen>.Instance.Hide();
        // On failure, returns to opponent selection after hiding the loading screen.
        MenuScreensController.MilitaryBase.ShowOpponentSelection(false);
    }

    private void Arena_OpponentHasShieldError()
    {
        Logger.LogWarning("Battle log has not been received. Opponent has shield error", "UI");
        PersistentGenericSingleton<LoadingScreen>.Instance.Hide();
        // Reuses the same hint as the unavailable-opponent branch of the attack handler.
        this.ShowOpponentHasShieldHint();
    }
}
