/*
 * Exposes a battle consumable action and its refill price to preparation code, treating a missing
 * action as empty: null gives zero counts and false for consuming and refilling. Every member is
 * virtual so subclasses can replace it.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;

public class BattlePreparationConsumableAction
{
    public BattlePreparationConsumableAction(BattleConsumableAction consumableAction, Price refillPrice)
    {
        ConsumableAction = consumableAction;
        RefillPrice = refillPrice;
    }

    public virtual int Count
    {
        get { return ConsumableAction == null ? 0 : ConsumableAction.CurrentCount; }
    }

    public virtual int MaxCount
    {
        get { return ConsumableAction == null ? 0 : ConsumableAction.MaxCount; }
    }

    public virtual bool CanConsume
    {
        get { return ConsumableAction != null ? ConsumableAction.CanConsume() : false; }
    }

    public virtual bool CanRefill
    {
        // Refill also needs a positive MaxCount, so an action with no capacity is never
        // refillable.
        get { return ConsumableAction != null ? ConsumableAction.CanRefill() && ConsumableAction.MaxCount > 0 : false; }
    }

    public virtual Price RefillPrice { get; private set; }

    protected BattleConsumableAction ConsumableAction { get; private set; }
}
