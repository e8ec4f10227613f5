using System.Collections;
using System.Globalization;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// Shows the rich effect of a soldier's skill: the soldier provokes, and the amount of the log is
/// shown over it.
/// </summary>
public sealed class RichEffectVisualizationAction : BattleAction
{
    private readonly int amount;

    public RichEffectVisualizationAction(SoldierIdentity executorIdentity, Grid grid, ActionName actionName, int amount)
        : base(executorIdentity, grid, actionName)
    {
        this.amount = amount;
        DebugInfo = string.Format("{0}: {1}", DebugInfo, amount);
    }

    protected override IEnumerator ExecuteCoroutine()
    {
        BattleSoldierView executor = Executor;
        IAnimLibrary animLibrary = executor.AnimLibrary;
        if (animLibrary != null)
        {
            animLibrary.Provoke();
        }

        var hints = HintController.Instance;
        if (hints != null)
        {
            string text = "+" + amount.ToString(CultureInfo.InvariantCulture);
            hints.ShowHint(executor.transform, text, Color.yellow, BattleHintHelper.DefaultShowingTime);
        }

        yield return WaitForAnimation(executor);
        Finish();
    }
}
