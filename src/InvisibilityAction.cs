using System.Collections;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// A soldier turns invisible for a moment and so avoids the attack on it.
/// </summary>
public sealed class InvisibilityAction : BattleAction
{
    /// <summary>
    /// Seconds the soldier stays unseen.
    /// </summary>
    private const float INVISIBILITY_DURATION = 1f;

    public InvisibilityAction(SoldierIdentity executorIdentity, Grid grid)
        : base(executorIdentity, grid, ActionName.RichEffectVisualization)
    {
        DebugInfo = string.Format("Invisibility of {0}", executorIdentity);
    }

    protected override IEnumerator ExecuteCoroutine()
    {
        BattleSoldierView executor = Executor;
        if (executor.Avatar != null)
        {
            executor.Avatar.SetVisible(false);
        }

        BattleHintHelper.ShowMissHint(executor.transform);
        yield return new WaitForSeconds(INVISIBILITY_DURATION);

        if (executor.Avatar != null)
        {
            executor.Avatar.SetVisible(true);
        }

        Finish();
    }
}
