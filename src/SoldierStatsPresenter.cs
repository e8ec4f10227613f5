/*
 * Presents one soldier's stats, experience and state. SetSoldier detaches from the previous
 * soldier and attaches to the new one's skill, update, status and free-training events. It then
 * redraws all three views, and those events redraw them again later. Army-wide training resets
 * also redraw the stats. The state control's action button dispatches on the soldier's state: it
 * completes healing or training, or toggles squad membership. Each of these requests shows the
 * progress HUD, which is hidden when the soldier's status-changed event arrives. OnDestroy removes
 * every handler.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Presenter class for showing soldier stats.
/// </summary>
public sealed class SoldierStatsPresenter : MonoBehaviour
{
    [Tooltip("View which is responsible for soldier's stats' representation.")]
    [SerializeField]
    private SoldierStatsView soldierStatsView;
    [Tooltip("View which is responsible for representation of soldier's experience.")]
    [SerializeField]
    private SoldierExperienceView soldierExperienceView;
    [SerializeField, Tooltip("View which is responsible for representation of soldier's status.")]
    private UISoldierStateControl stateControl;
    
    private Soldier soldier;
    /// <summary>
    /// Cached in Awake from the game context and used to read the army's ready fighters.
    /// </summary>
    private Player player;

    private SoldierSlotsNavigationController SlotsNavigationController
    {
        get { return Singleton<SoldierSlotsNavigationController>.Instance; }
    }

    private Army Army
    {
        get { return GameContext.Game.Player.Army; }
    }

    private void Awake()
    {
        player = GameContext.Game.Player;
        // The army subscription does not depend on the current soldier; it lasts from Awake to
        // OnDestroy.
        this.Army.SoldierTrainingsReseted += Army_SoldierTrainingsReseted;
    }

    private void Start()
    {
        // The state control is wired in Start and unwired in OnDestroy.
        stateControl.ActionClick += StateControl_ActionClick;
    }

    private void OnDestroy()
    {
        stateControl.ActionClick -= StateControl_ActionClick;
        this.Army.SoldierTrainingsReseted -= Army_SoldierTrainingsReseted;
        ResetSoldier();
    }

    public void SetSoldier(Soldier soldier)
    {
        AssertUtils.NotNull(soldier, "soldier");
        // The old soldier's handlers must be removed before the reference is replaced; otherwise
        // its events would keep redrawing this presenter.
        ResetSoldier();
        
        this.soldier = soldier;

        AddSoldierEventHandlers();
        UpdateStatsView();
        UpdateExpirienceView();
        UpdateStateView();
    }

    public void ResetSoldier()
    {
        // With no soldier set, this does nothing, so repeated calls and the call from OnDestroy
        // are no-ops.
        if (soldier != null)
        {
            RemoveSoldierEventHandlers();
            soldier = null;
        }
    }

    private void AddSoldierEventHandlers()
    {
        soldier.SkillsCollection.Changed += SkillCollection_Changed;
        soldier.Updated += Soldier_Updated;
        soldier.StatusChanged += Soldier_StatusChanged;
        soldier.FreeTrainingUsed += Soldier_FreeTrainingCountChanged;
    }

    private void RemoveSoldierEventHandlers()
    {
        soldier.SkillsCollection.Changed -= SkillCollection_Changed;
        soldier.Updated -= Soldier_Updated;
        soldier.StatusChanged -= Soldier_StatusChanged;
        soldier.FreeTrainingUsed -= Soldier_FreeTrainingCountChanged;
    }

    /// <summary>
    /// No caller here passes paramToAnimate, so it is always null in this class.
    /// </summary>
    private void UpdateStatsView(BaseParameter? paramToAnimate = null)
    {
        // Besides this soldier's own active skills, the stats view receives the active skills of
        // all ready fighters in the army.
        var allSkillsToActivate = player.Army.ReadyFightersActiveSkills;
        soldierStatsView.UpdateStats(soldier.Class, soldier, soldier.ActiveSkills, allSkillsToActivate, paramToAnimate);
    }

    private void UpdateExpirienceView()
    {
        soldierExperienceView.UpdateView(soldier.Experience, new GameConfigProvider());
    }

    private void UpdateStateView()
    {
        stateControl.SetSoldier(soldier);
    }

    private void SkillCollection_Changed()
    {
        UpdateStatsView();
    }

    private void SoldierStateViewMakeAction()
    {
        // Any other state leaves the click without effect.
        switch (soldier.State)
        {
            case SoldierState.Healing:
                CompleteHealing(soldier);
                break;
            case SoldierState.Training:
                CompleteTraining(soldier);
                break;
            case SoldierState.NotBusy:
            case SoldierState.InSquad:
                ChangeSoldierFighterStatus();
                break;
            default:
                break;
        }
    }

    private void CompleteHealing(Soldier soldier)
    {
        // The HUD stays up until Soldier_StatusChanged hides it.
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        soldier.SendCompleteHealingRequest();
    }

    private void CompleteTraining(Soldier soldier)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        soldier.SendCompleteTrainingRequest();
    }

    private void ChangeSoldierFighterStatus()
    {
        bool isAlreadyFighter = soldier.State == SoldierState.InSquad;
        List<Soldier> ReadyFighters = player.Army.ReadyFighters;
        // The squad is limited to 6 ready fighters. For example, with 6 ready fighters a soldier
        // who is not in the squad gets a hint instead of a request, while a soldier already in the
        // squad can still send the request to leave.
        if (isAlreadyFighter == false && ReadyFighters.Count == 6)
        {
            Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "Hint3"), Color.white);
        }
        else
        {
            PersistentGenericSingleton<ProgressHUD>.Instance.Show();
            soldier.SendChangeFighterStatusRequest();
        }
    }
    
    private void StateControl_ActionClick(SoldierState state)
    {
        // Clicks are ignored while slot navigation is in progress.
        if (SlotsNavigationController.IsNavigationInProgress == false)
        {
            SoldierStateViewMakeAction();
        }
    }

    private void Soldier_Updated(Soldier soldier)
    {
        UpdateStatsView();
        UpdateExpirienceView();
        UpdateStateView();
    }

    private void Soldier_StatusChanged(SoldierStateChangedEventArgs e)
    {
        // The HUD is hidden on any status change of the current soldier, which closes the HUD
        // opened by any of the three requests.
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }

    private void Soldier_FreeTrainingCountChanged(Soldier soldier)
    {
        UpdateStatsView();
    }

    private void Army_SoldierTrainingsReseted(Soldier soldier)
    {
        UpdateStatsView();
    }
}
