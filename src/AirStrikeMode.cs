using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// Preparation mode in which a tap on an enemy soldier aims the squad's air strike at it; a tap on
/// the soldier already aimed at cancels the strike.
/// </summary>
public sealed class AirStrikeMode : BattlePreparationModeController
{
    /// <summary>
    /// Raised when the air strike has been cancelled.
    /// </summary>
    public event Action Сanceled;

    public override BattlePreparationMode Mode
    {
        get { return BattlePreparationMode.AirStrike; }
    }

    public override string Tip
    {
        get { return Loc.GetTranslation("Battle", "AirStrikeModeTip"); }
    }

    /// <summary>
    /// Gets the enemy soldiers the air strike can be aimed at.
    /// </summary>
    public IList<GameObject> AvailableTargets
    {
        get { return Highlights; }
    }

    protected override IEnumerable<BattleSoldierView> GetTargets()
    {
        return Battle != null ? GetViews(Battle.OpponentSquad, s => s.IsAlive) : Enumerable.Empty<BattleSoldierView>();
    }

    protected override void OnActivated()
    {
        Preparation.AirStrikeTargetChanged += Preparation_AirStrikeTargetChanged;
    }

    protected override void OnDeactivated()
    {
        Preparation.AirStrikeTargetChanged -= Preparation_AirStrikeTargetChanged;
    }

    protected override void OnSoldierClicked(SoldierIdentity identity)
    {
        if (identity.Camp == Battle.PlayerSquad.Camp)
        {
            return;
        }

        if (Battle.PlayerSquad.AirStrikeTarget == identity)
        {
            Preparation.ResetAirStrike();
        }
        else if (Battle.PlayerSquad.AirStrikeConsumableAction.CanConsume)
        {
            Preparation.SetAirStrike(identity);
        }
    }

    private void Preparation_AirStrikeTargetChanged(SoldierIdentity target)
    {
        Refresh();
        if (target == null)
        {
            var handler = Сanceled;
            if (handler != null)
            {
                handler();
            }
        }
        else
        {
            OnCompleted();
        }
    }
}
