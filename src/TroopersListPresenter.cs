/*
 * Drives the troopers list. ShowView passes the preview mode to the view, subscribes to each
 * soldier's and the army's events, and fills the view; HideView resets the mode to ShowOfForce,
 * unsubscribes and clears the view. Row actions toggle a soldier's fighter status or complete
 * healing or training, and each of these shows the progress HUD before sending a request.
 * Soldier_StatusChanged hides the HUD again. Selecting a free slot or tapping attack hides the
 * screen and moves the camera, and a screen opens when the camera arrives. Army_Updated rebuilds
 * the whole list and keeps the current mode.
 */
using System;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class TroopersListPresenter : MonoBehaviour
{
    [SerializeField]
    private TroopersListView view;

    /// <summary>
    /// Set before the camera moves to the recruitment field and read by
    /// CameraManager_CameraAnchored when the camera arrives.
    /// </summary>
    private System.Type screenToShowAfterNavigation;
    private Army Army
    {
        get
        {
            return GameContext.Game.Player.Army;
        }
    }

    private AvatarImageCreator AvatarImageCreator
    {
        get
        {
            return Singleton<AvatarImageCreator>.Instance;
        }
    }

    private MenuScreensController ScreensController
    {
        get
        {
            return Singleton<MenuScreensController>.Instance;
        }
    }

    private MilitaryBaseCameraManager CameraManager
    {
        get
        {
            return Singleton<MilitaryBaseCameraManager>.Instance;
        }
    }

    private SoldierSlotsNavigationController SlotsNavigationController
    {
        get
        {
            return Singleton<SoldierSlotsNavigationController>.Instance;
        }
    }

    /// <summary>
    /// Callers set this before ShowView; HideView resets it to ShowOfForce.
    /// </summary>
    public TroopersListPreviewMode PreviewMode { get; set; }

    private void Start()
    {
        this.AddViewEventHandlers();

        this.AvatarImageCreator.Initialize(this.Army);
    }

    private void OnDestroy()
    {
        // Removing a handler that is not attached does nothing in C#, so this is harmless after
        // HideView.
        RemoveStaticEventHandlers();
    }

    public void ShowView()
    {
        this.view.PreviewMode = this.PreviewMode;
        this.AddStaticEventHandlers();
        this.view.Setup(this.Army.Soldiers);
    }

    public void HideView()
    {
        this.PreviewMode = TroopersListPreviewMode.ShowOfForce;
        this.RemoveStaticEventHandlers();
        this.view.Clear();
    }

    private void AddViewEventHandlers()
    {
        this.view.SoldierActionClicked += this.View_SoldierActionClicked;
        this.view.SoldierSelected += this.View_SoldierSelected;
        this.view.FreeSlotSelected += View_FreeSlotSelected;
        this.view.LockedSlotSelected += View_LockedSlotSelected;
        this.view.BackButtonTap += this.View_BackButtonTap;
        view.AttackButtonTap += View_AttackButtonTap;
    }

    private void AddStaticEventHandlers()
    {
        foreach (var soldier in this.Army.Soldiers)
        {
            soldier.StatusChanged += this.Soldier_StatusChanged;
            soldier.FreeTrainingUsed += this.Soldier_FreeTrainingUsed;
        }

        this.Army.Updated += Army_Updated;
    }

    private void RemoveStaticEventHandlers()
    {
        foreach (var soldier in this.Army.Soldiers)
        {
            soldier.StatusChanged -= this.Soldier_StatusChanged;
            soldier.FreeTrainingUsed -= Soldier_FreeTrainingUsed;
        }
        this.Army.Updated -= Army_Updated;
    }

    private void CompleteHealing(Soldier soldier)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        soldier.SendCompleteHealingRequest();
    }

    private void CompleteTraining(Soldier soldier)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        soldier.SendCompleteTrainingRequest();
    }

    private void ChangeSoldierFighterStatus(Soldier soldier)
    {
        var isSelectedForBattle = soldier.State == SoldierState.InSquad;
        var readyToFightSoldiers = this.Army.ReadyFighters;
        // A soldier not yet in the squad cannot join once 6 fighters are ready; for example, with
        // 6 ready, tapping a NotBusy soldier shows Hint3 and sends nothing, while an InSquad
        // soldier can always be toggled.
        if (!isSelectedForBattle && readyToFightSoldiers.Count == 6)
        {
            Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "Hint3"), Color.white);
            return;
        }

        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        soldier.SendChangeFighterStatusRequest();
    }

    private void NavigateToBattleTable()
    {
        // Subscribed before the camera moves; the handler removes itself and opens opponent
        // selection.
        this.CameraManager.CameraAnchored += this.CameraManager_CameraAnchoredToBattleTable;
        this.ScreensController.HideCurrentScreen();
        this.CameraManager.NavigateTo(MilitaryBaseCameraAnchorId.Map);
    }

    private void View_SoldierActionClicked(TroopersListSoldierClickedEventArgs e)
    {
        switch (e.SoldierState)
        {
            case SoldierState.NotBusy:
            case SoldierState.InSquad:
                this.ChangeSoldierFighterStatus(e.Soldier);
                break;
            case SoldierState.Healing:
                this.CompleteHealing(e.Soldier);
                break;
            case SoldierState.Training:
                this.CompleteTraining(e.Soldier);
                break;
            default:
                // Any state other than the four handled above throws.
                throw new ArgumentOutOfRangeException();
        }
    }

    private void View_SoldierSelected(Soldier soldier)
    {
        this.SlotsNavigationController.FocusOnSoldier(soldier, false, true);
    }

    private void View_FreeSlotSelected()
    {
        ScreensController.HideCurrentScreen();

        this.CameraManager.CameraAnchored += this.CameraManager_CameraAnchored;
        var recruitmentFieldAnchor = this.CameraManager.GetAnchor(MilitaryBaseCameraAnchorId.RecruitmentField);
        // The screen type is stored for CameraManager_CameraAnchored, which opens it and then
        // unsubscribes.
        this.screenToShowAfterNavigation = typeof (RecruitmentFieldScreen);
        this.CameraManager.NavigateTo(recruitmentFieldAnchor);
    }

    private void CameraManager_CameraAnchored(CameraAnchor anchor)
    {
        this.CameraManager.CameraAnchored -= this.CameraManager_CameraAnchored;
        this.ScreensController.ShowScreen(this.screenToShowAfterNavigation);
    }

    private void View_LockedSlotSelected()
    {
        // A locked slot only shows a hint and leads nowhere.
        Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "Hint4"), Color.white);
    }

    private void View_AttackButtonTap()
    {
        this.NavigateToBattleTable();
    }

    private void CameraManager_CameraAnchoredToBattleTable(CameraAnchor anchor)
    {
        this.CameraManager.CameraAnchored -= this.CameraManager_CameraAnchoredToBattleTable;
        MenuScreensController.MilitaryBase.ShowOpponentSelection(true);
    }

    private void View_BackButtonTap()
    {
        this.ScreensController.Back();
    }

    private void Army_Updated()
    {
        var preview = this.PreviewMode;
        // HideView resets PreviewMode, so the mode is saved before it and restored before ShowView
        // rebuilds the list.
        this.HideView();
        this.PreviewMode = preview;
        this.ShowView();
    }

    private void Soldier_FreeTrainingUsed(Soldier soldier)
    {
        this.view.UpdateSoldierInfo(soldier);
    }

    private void Soldier_StatusChanged(SoldierStateChangedEventArgs e)
    {
        // Hides the HUD shown by the request methods above.
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();

        var soldier = e.Soldier;
        var soldierStarted = soldier.State == SoldierState.Training;

        var isModeSelectionForTraining = this.PreviewMode == TroopersListPreviewMode.SelectForTraining;

        // If a soldier starts training while the list is in SelectForTraining mode, the screen
        // goes back; any other status change just refreshes that soldier's row.
        if (soldierStarted && isModeSelectionForTraining)
        {
            this.ScreensController.Back();
        }
        else
        {
            this.view.UpdateSoldierInfo(soldier);
        }
    }
}
