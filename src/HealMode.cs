/*
 * Runs the healing step of battle preparation. Targets are the player's alive soldiers below full
 * health. A click on one heals it through the preparation, and each heal refreshes the targets and
 * completes the mode. The heal handler is added on activation and removed on deactivation, so
 * heals made outside this mode are ignored.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Simulation;

/// <summary>
/// Preparation mode in which a tap on a wounded soldier of the player's squad heals the soldier
/// with an aid kit.
/// </summary>
public sealed class HealMode : BattlePreparationModeController
{
    public override BattlePreparationMode Mode
    {
        get { return BattlePreparationMode.Healing; }
    }

    public override string Tip
    {
        get { return Loc.GetTranslation("Battle", "HealModeTip"); }
    }

    protected override IEnumerable<BattleSoldierView> GetTargets()
    {
        return Battle != null ? GetViews(Battle.PlayerSquad, s => s.IsAlive && s.Health < s.MaxHealth) : new BattleSoldierView[0];
    }

    protected override void OnActivated()
    {
        Preparation.SoldierHealed += Preparation_SoldierHealed;
    }

    protected override void OnDeactivated()
    {
        Preparation.SoldierHealed -= Preparation_SoldierHealed;
    }

    protected override void OnSoldierClicked(SoldierIdentity identity)
    {
        BattleSoldier soldier = Battle.PlayerSquad.GetSoldier(identity);
        // The click re-applies the same rules as GetTargets. It also requires the squad's healing
        // consumable to be usable, so a click without one does nothing.
        if (soldier != null && soldier.IsAlive && soldier.Health < soldier.MaxHealth && Battle.PlayerSquad.HealingConsumableAction.CanConsume)
        {
            Preparation.HealSoldier(soldier);
        }
    }

    private void Preparation_SoldierHealed(BattleSoldier soldier)
    {
        Refresh();
        OnCompleted();
    }
}
