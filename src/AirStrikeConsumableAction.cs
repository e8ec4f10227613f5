/*
 * Adapts a battle-preparation consumable for the air strike, whose availability also depends on
 * the squad's chosen target.
 */
using Dranera.PocketTroopers.Common.Simulation;

public sealed class AirStrikeConsumableAction : BattlePreparationConsumableAction
{
    private readonly BattleSquad battleSquad;

    public AirStrikeConsumableAction(BattleConsumableAction consumableAction, BattleSquad battleSquad, Price refillPrice)
        : base(consumableAction, refillPrice)
    {
        this.battleSquad = battleSquad;
    }

    public override bool CanConsume
    {
        get
        {
            bool targetChosen = battleSquad.AirStrikeTarget != null;
            // The expression reduces to: the wrapped action is consumable, or a target is already
            // chosen even when it is not.
            return ConsumableAction.CanConsume() || (targetChosen && !ConsumableAction.CanConsume());
        }
    }
}
