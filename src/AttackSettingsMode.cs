using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common.Simulation;

/// <summary>
/// The default preparation mode: a tap on a soldier of the player's squad selects it, and a tap
/// on an enemy soldier then makes that enemy the selected soldier's first target.
/// </summary>
public sealed class AttackSettingsMode : BattlePreparationModeController
{
    private BattleSoldier selectedSoldier;

    public override BattlePreparationMode Mode
    {
        get { return BattlePreparationMode.AttackSettings; }
    }

    public override string Tip
    {
        get
        {
            return selectedSoldier == null
                ? Loc.GetTranslation("Battle", "AttackSettingsSelectSoldierTip")
                : Loc.GetTranslation("Battle", "AttackSettingsSelectTargetTip");
        }
    }

    /// <summary>
    /// Gets the soldier of the player's squad whose target is being set, or null.
    /// </summary>
    public BattleSoldier SelectedSoldier
    {
        get { return selectedSoldier; }
    }

    protected override IEnumerable<BattleSoldierView> GetTargets()
    {
        if (Battle == null)
        {
            return Enumerable.Empty<BattleSoldierView>();
        }

        return selectedSoldier == null
            ? GetViews(Battle.PlayerSquad, s => s.IsAlive)
            : GetViews(Battle.OpponentSquad, s => s.IsAlive);
    }

    protected override IEnumerable<BattleSoldierView> GetClickableSoldiers()
    {
        if (Battle == null)
        {
            return Enumerable.Empty<BattleSoldierView>();
        }

        return GetViews(Battle.PlayerSquad, s => s.IsAlive).Concat(GetViews(Battle.OpponentSquad, s => s.IsAlive));
    }

    protected override void OnDeactivated()
    {
        selectedSoldier = null;
    }

    protected override void OnSoldierClicked(SoldierIdentity identity)
    {
        if (identity.Camp == Battle.PlayerSquad.Camp)
        {
            selectedSoldier = Battle.PlayerSquad.GetSoldier(identity);
            OnStateUpdated();
            OnCompleted();
        }
        else if (selectedSoldier != null)
        {
            Preparation.SetDefaultTarget(selectedSoldier, identity);
            selectedSoldier = null;
            OnStateUpdated();
            OnCompleted();
        }
    }
}
