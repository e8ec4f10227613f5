/*
 * Runs the arsenal popup. Activate subscribes to Arsenal.Updated and, if the army has at least one
 * soldier, fills the grid view, resets the row slider and builds a SkillsCollectionsFacade for the
 * first soldier, plus a SkillsGridsManager over that facade and the view. Deactivate disposes both
 * objects and unsubscribes, so each Activate needs a matching Deactivate. While the popup is
 * active, each arsenal change runs view.Setup again. The equip button, wired only while the
 * component is enabled, picks a soldier, focuses slot navigation on them, hides the popup and
 * opens the arsenal tab of the soldier parameters screen.
 */
using Dranera.PocketTroopers.Common;
using System.Linq;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class ArsenalGridPopupPresenter : MonoBehaviour
{
    [SerializeField]
    private ArsenalGridView view;
    [SerializeField]
    private RowContentSlideController slideController;
    [SerializeField]
    private UIEventButton equipButton;
    
    private SkillsGridsManager skillsGridsManager;
    private SkillsCollectionsFacade skillsCollectionsFacade;

    private SoldierSlotsNavigationController SlotsNavigationController
    {
        get { return Singleton<SoldierSlotsNavigationController>.Instance; }
    }

    private Arsenal Arsenal
    {
        get { return GameContext.Game.Player.Army.Arsenal; }
    }

    private Army Army
    {
        get { return GameContext.Game.Player.Army; }
    }

    #region Unity methods

    private void OnEnable()
    {
        equipButton.Click += EquipButton_Click;
    }

    private void OnDisable()
    {
        equipButton.Click -= EquipButton_Click;
    }

    #endregion

    public void Activate()
    {
        UpdateData();
    }

    public void Deactivate()
    {
        CleanUpResources();
    }

    private void UpdateData()
    {
        // The subscription is made before the soldier check, so it also exists when the army is
        // empty; CleanUpResources removes it in both cases.
        Arsenal.Updated += Arsenal_Updated;
        if (Army.Soldiers.Length > 0)
        {
            view.Setup(Arsenal);
            slideController.UpdateControlValues();
            slideController.ResetPosition();
            var soldier = Army.Soldiers[0];
            // The facade always uses the first soldier in Army.Soldiers, which need not be the
            // soldier the equip button later selects.
            skillsCollectionsFacade = new SkillsCollectionsFacade(soldier, Arsenal, Army);
            skillsGridsManager = new SkillsGridsManager(skillsCollectionsFacade, view);
        }
        else
        {
            Logger.LogError("Can't open arsenal popup, because your army have no soldiers.", "UI");
        }
    }

    private void CleanUpResources()
    {
        // The facade is disposed before the manager built on top of it. Each dispose method sets
        // its field to null, so calling Deactivate again does nothing more.
        DisposeSkillsCollectionsFacade();
        DisposeSkillsGridsManager();
        Arsenal.Updated -= Arsenal_Updated;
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

    private void Arsenal_Updated()
    {
        view.Setup(Arsenal);
    }

    private void EquipButton_Click()
    {
        Soldier soldier = null;

        var readyFighters = GameContext.Game.Player.Army.ReadyFighters;
        var allTroopers = GameContext.Game.Player.Army.Soldiers;
        
        if (readyFighters.Count > 0)
        {
            // Picks the ready fighter with the lowest FightingSquadIndex: with indices 2, 0, 1 the
            // fighter at index 0 wins. If several share the minimum, First returns the earliest in
            // the list.
            var minFighterSquadIndex = readyFighters.Min(fighter => fighter.FightingSquadIndex);
            soldier = readyFighters.First(fighter => fighter.FightingSquadIndex == minFighterSquadIndex);
        }
        else if (allTroopers.Length > 0)
        {
            // With no ready fighters the first soldier is used. With no soldiers at all, soldier
            // stays null and the red hint is shown instead.
            soldier = allTroopers[0];
        }

        if (soldier != null)
        {
            SlotsNavigationController.FocusOnSoldier(soldier);
            PopupManager.HidePopup<PopupArsenal>();
            var parameters = Singleton<MenuScreensController>.Instance.GetScreen<SoldierParametersScreen>();
            parameters.ShowArsenalTab();
        }
        else
        {
            var hint = Loc.GetTranslation("Hints", "Hint1");
            Singleton<UIHintController>.Instance.ShowHint(hint, Color.red);
        }
    }
}
