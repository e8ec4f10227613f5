using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Simulation;

/// <summary>
/// Preparation mode in which a tap on a dead soldier of the player's squad brings the soldier back
/// to life with a reanimation.
/// </summary>
public sealed class ReanimationMode : BattlePreparationModeController
{
    public override BattlePreparationMode Mode
    {
        get { return BattlePreparationMode.Reanimation; }
    }

    public override string Tip
    {
        get { return Loc.GetTranslation("Battle", "ReanimationModeTip"); }
    }

    protected override IEnumerable<BattleSoldierView> GetTargets()
    {
        return Battle != null ? GetViews(Battle.PlayerSquad, s => !s.IsAlive) : new BattleSoldierView[0];
    }

    protected override void OnActivated()
    {
        Preparation.SoldierReanimated += Preparation_SoldierReanimated;

        // A dead soldier's collider is off so that it takes no more hits; it takes taps again here.
        foreach (var view in GetTargets())
        {
            var collider = view.GetComponent<UnityEngine.Collider>();
            if (collider != null)
            {
                collider.enabled = true;
            }
        }
    }

    protected override void OnDeactivated()
    {
        Preparation.SoldierReanimated -= Preparation_SoldierReanimated;
    }

    protected override void OnSoldierClicked(SoldierIdentity identity)
    {
        BattleSoldier soldier = Battle.PlayerSquad.GetSoldier(identity);
        if (soldier != null && !soldier.IsAlive && Battle.PlayerSquad.ResurrectionConsumableAction.CanConsume)
        {
            Preparation.ReanimateSoldier(soldier);
        }
    }

    private void Preparation_SoldierReanimated(BattleSoldier soldier)
    {
        BattleSoldierView view = Grid.GetSoldier(soldier.Identity);
        if (view != null)
        {
            view.StartSteady();
        }

        Refresh();
        OnCompleted();
    }
}
