using System;
using Dranera.Unity;
using UnityEngine;

/// <summary>
/// Shortcuts for running methods as executing actions.
/// </summary>
public static class ExecutingActionsUtils
{
    /// <summary>
    /// Runs a method after a delay, waiting in a coroutine of the behaviour.
    /// </summary>
    /// <param name="context">Behaviour that runs the wait.</param>
    /// <param name="action">The method to run.</param>
    /// <param name="delaySeconds">Delay in seconds (scaled game time).</param>
    /// <returns>The started action; interrupting it before the delay has passed cancels the call.</returns>
    public static ExecutingAction ExecuteDelayed(this MonoBehaviour context, Action action, float delaySeconds)
    {
        return LinearMultyAction.ExecuteSequence(new WaitForSecondsAction(context, delaySeconds), new FunctionalityAction(action));
    }
}
