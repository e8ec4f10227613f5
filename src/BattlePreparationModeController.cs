using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// A mode of the preparation between waves (healing, reanimation, air strike, attack settings):
/// while it is active, taps on the battlefield's soldiers do the mode's work. The soldiers the mode
/// can act on are its highlights.
/// </summary>
public abstract class BattlePreparationModeController : MonoBehaviour, IBattlePreparationMode
{
    private readonly List<BattleSoldierView> subscribedSoldiers = new List<BattleSoldierView>();

    public event Action StateUpdated;

    /// <summary>
    /// Raised when the mode's work has been done, e.g. a soldier has been healed.
    /// </summary>
    public event Action Completed;

    public abstract BattlePreparationMode Mode { get; }

    public abstract string Tip { get; }

    /// <summary>
    /// Gets a value indicating whether the mode is the one in use.
    /// </summary>
    public bool IsActive { get; private set; }

    /// <summary>
    /// Gets the soldiers the mode can act on now.
    /// </summary>
    public IList<GameObject> Highlights
    {
        get { return GetTargets().Select(s => s.gameObject).ToList(); }
    }

    protected Battle Battle
    {
        get
        {
            var location = GameContext.Game.CurrentLocation as BattleLocation;
            return location != null ? location.Battle : null;
        }
    }

    protected BattleSquadPreparation Preparation
    {
        get { return Battle != null ? Battle.BattleSquadPreparation : null; }
    }

    protected Grid Grid
    {
        get { return Grid.Instance; }
    }

    /// <summary>
    /// Starts the mode: the soldiers it can act on listen to taps.
    /// </summary>
    public void Activate()
    {
        if (IsActive)
        {
            return;
        }

        IsActive = true;
        OnActivated();
        Refresh();
    }

    /// <summary>
    /// Ends the mode.
    /// </summary>
    public void Deactivate()
    {
        if (!IsActive)
        {
            return;
        }

        IsActive = false;
        Unsubscribe();
        OnDeactivated();
        OnStateUpdated();
    }

    /// <summary>
    /// Picks again the soldiers the mode can act on.
    /// </summary>
    public void Refresh()
    {
        Unsubscribe();
        if (IsActive)
        {
            foreach (var soldier in GetClickableSoldiers())
            {
                soldier.Clicked += Soldier_Clicked;
                subscribedSoldiers.Add(soldier);
            }
        }

        OnStateUpdated();
    }

    /// <summary>
    /// Gets the soldiers the mode can act on now.
    /// </summary>
    protected abstract IEnumerable<BattleSoldierView> GetTargets();

    /// <summary>
    /// Gets the soldiers whose taps the mode listens to; the targets unless a mode says more.
    /// </summary>
    protected virtual IEnumerable<BattleSoldierView> GetClickableSoldiers()
    {
        return GetTargets();
    }

    protected abstract void OnSoldierClicked(SoldierIdentity identity);

    protected virtual void OnActivated()
    {
    }

    protected virtual void OnDeactivated()
    {
    }

    /// <summary>
    /// Gets the views on the field of the squad's soldiers that match the condition.
    /// </summary>
    protected IEnumerable<BattleSoldierView> GetViews(BattleSquad squad, Func<BattleSoldier, bool> condition)
    {
        if (squad == null || Grid == null)
        {
            return Enumerable.Empty<BattleSoldierView>();
        }

        return squad.Soldiers
            .Where(condition)
            .Select(s => Grid.GetSoldier(s.Identity))
            .Where(v => v != null)
            .ToList();
    }

    protected void OnCompleted()
    {
        var handler = Completed;
        if (handler != null)
        {
            handler();
        }
    }

    protected void OnStateUpdated()
    {
        var handler = StateUpdated;
        if (handler != null)
        {
            handler();
        }
    }

    protected virtual void OnDestroy()
    {
        Unsubscribe();
    }

    private void Unsubscribe()
    {
        foreach (var soldier in subscribedSoldiers)
        {
            if (soldier != null)
            {
                soldier.Clicked -= Soldier_Clicked;
            }
        }

        subscribedSoldiers.Clear();
    }

    private void Soldier_Clicked(SoldierIdentity identity)
    {
        if (IsActive)
        {
            OnSoldierClicked(identity);
        }
    }
}
