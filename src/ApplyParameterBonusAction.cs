/*
 * Runs a skill's parameter bonus as one battle step: the constructor records which parameter rises
 * and by how much, and the coroutine later plays the level-up animation, raises maximum health for
 * health bonuses, shows a green hint, and calls Finish only after the animation wait, so the
 * battle moves on once the effect ends.
 */
using System.Collections;
using System.Globalization;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// A soldier's parameter is raised by a skill: the soldier shows the level-up effect, and a bonus
/// to health raises its health bar.
/// </summary>
public sealed class ApplyParameterBonusAction : BattleAction
{
    private readonly BaseParameter parameter;
    private readonly int level;

    public ApplyParameterBonusAction(SoldierIdentity executorIdentity, Grid grid, ActionName actionName, BaseParameter parameter, int level)
        : base(executorIdentity, grid, actionName)
    {
        this.parameter = parameter;
        this.level = level;
        // The parameter and level are appended to the base debug text, so a level 3 Health bonus
        // gives "<base text>: Health +3".
        DebugInfo = string.Format("{0}: {1} +{2}", DebugInfo, parameter, level);
    }

    protected override IEnumerator ExecuteCoroutine()
    {
        BattleSoldierView executor = Executor;
        IAnimLibrary animLibrary = executor.AnimLibrary;
        if (animLibrary != null)
        {
            animLibrary.LevelUp();
        }

        // Three enum members count as health; a level of 0 or below leaves maximum health
        // unchanged.
        if (level > 0 && (parameter == BaseParameter.Health || parameter == BaseParameter.HealthPoints || parameter == BaseParameter.HP))
        {
            executor.AddMaxHealth(level);
        }

        var hints = HintController.Instance;
        if (hints != null && level > 0)
        {
            // The parameter name is localized from the Battle table, and the level is formatted
            // with the invariant culture rather than the device's culture.
            string text = string.Format("{0} +{1}", Loc.GetTranslation("Battle", parameter.ToString()), level.ToString(CultureInfo.InvariantCulture));
            hints.ShowHint(executor.transform, text, Color.green, BattleHintHelper.DefaultShowingTime);
        }

        yield return WaitForAnimation(executor);
        Finish();
    }
}
