using System.Collections;
using Dranera.PocketTroopers.Common.Simulation;

/// <summary>
/// A soldier regains health: it drinks its potion and heals by the amount of the log.
/// </summary>
public sealed class RegenerationAction : BattleAction
{
    private readonly int amount;

    public RegenerationAction(SoldierIdentity executorIdentity, Grid grid, ActionName actionName, int amount)
        : base(executorIdentity, grid, actionName)
    {
        this.amount = amount;
        DebugInfo = string.Format("{0}: +{1}", DebugInfo, amount);
    }

    protected override IEnumerator ExecuteCoroutine()
    {
        BattleSoldierView executor = Executor;
        IAnimLibrary animLibrary = executor.AnimLibrary;
        if (animLibrary != null)
        {
            animLibrary.DrinkPotion();
        }

        // The health change shows the healing hint.
        executor.Heal(amount);
        yield return WaitForAnimation(executor);
        Finish();
    }
}
