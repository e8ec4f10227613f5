/*
 * Plays a queue of IExecutable actions one after another: each action's Finished event starts the
 * next, and this component's Finished fires once the queue is empty. StopExecution only sets a
 * flag, which is checked when the current action finishes; the queue is then dropped and the
 * one-shot stop callback runs instead of Finished. In battle debug mode actions do not advance on
 * their own: OnGUI shows a Next Action button, enabled after each action finishes, plus boxes
 * describing the current and next action. Initialize must be called before StartExecution.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class BattleActionsFlow : MonoBehaviour
{
    private Queue<IExecutable> actions;

    private IExecutable currentAction;

    /// <summary>
    /// One-shot callback set by StopExecution and cleared after it runs.
    /// </summary>
    private Action onBattleStopped;

    // debug
    private int totalActionsCount;
    /// <summary>
    /// Enables the debug Next Action button; false while an action is executing.
    /// </summary>
    private bool readyForNextAction;
    private string currentActionInfo;
    private string nextActionInfo;
    private int currentActionIndex;

    public event Action Finished;

    public bool IsFlowInterrupted { get; private set; }

    public void Initialize(IEnumerable<IExecutable> actions)
    {
        this.actions = new Queue<IExecutable>(actions);
        Logger.Log(string.Format("Initialize actions flow. Actions count: {0}", this.actions.Count), "BATTLE", 2);
    }

    public void StartExecution()
    {
        // Clears an earlier stop request; in debug mode the first action waits for the button
        // instead of starting here.
        IsFlowInterrupted = false;

        if (!DebugConfig.BattleDebugMode)
        {
            HandleNextAction();
        }
        else
        {
            readyForNextAction = true;
        }

        totalActionsCount = actions.Count;
    }

    public void StopExecution(Action onCurrentActionFinished = null)
    {
        IsFlowInterrupted = true;
        onBattleStopped = onCurrentActionFinished;
    }

    private void HandleNextAction()
    {
        if (actions.Count > 0)
        {
            currentActionIndex++;
            currentAction = actions.Dequeue();
            // Subscribed before Execute so that a Finished raised during Execute is still handled.
            currentAction.Finished += Action_Finished;
            if (DebugConfig.BattleDebugMode)
            {
                readyForNextAction = false;
            }

            currentAction.Execute();

            Logger.Log(string.Format("Current action number {0}", currentActionIndex), "BATTLE", 2);
            Logger.Log(string.Format("{0}", currentAction.DebugInfo), "BATTLE", 2);

            if (DebugConfig.BattleDebugMode)
            {
                currentActionInfo = string.Format("Action {0}/{1}\n{2}", currentActionIndex, totalActionsCount, currentAction.DebugInfo);
                // Left empty when this is the last queued action.
                nextActionInfo = actions.Count > 0 ? string.Format("Next Action {0}/{1}\n{2}", currentActionIndex + 1, totalActionsCount, actions.Peek().DebugInfo) : string.Empty;
            }
        }
        else
        {
            // An empty queue, including one empty from the start, ends the flow and raises
            // Finished.
            FinishExecution();
        }
    }

    private void Action_Finished()
    {
        // Unsubscribed first so the same action cannot advance the flow twice.
        currentAction.Finished -= Action_Finished;

        if (!TryInterruptFlow())
        {
            if (!DebugConfig.BattleDebugMode)
            {
                HandleNextAction();
            }
            else
            {
                readyForNextAction = true;
            }
        }
    }

    private bool TryInterruptFlow()
    {
        if (IsFlowInterrupted)
        {
            ResetDebugValues();
            OnBattleStopped();
            // After an interruption actions is null, so Initialize must run again before the next
            // StartExecution; Finished is not raised on this path.
            actions.Clear();
            actions = null;
        }

        return IsFlowInterrupted;
    }

    private void FinishExecution()
    {
        ResetDebugValues();
        OnFinished();
    }

    private void OnBattleStopped()
    {
        if (onBattleStopped != null)
        {
            onBattleStopped.Invoke();
            onBattleStopped = null;
        }
    }

    private void OnFinished()
    {
        if (Finished != null)
        {
            Finished();
        }
    }

    private DebugConfiguration DebugConfig { get { return DebugConfiguration.Instance; } }

    private void OnGUI()
    {
        if (DebugConfig.BattleDebugMode)
        {
            GUI.skin.box.alignment = TextAnchor.MiddleLeft;
            GUILayout.Space(50);

            GUI.enabled = readyForNextAction;
            if (GUILayout.Button("Next Action", GUILayout.Height(35), GUILayout.MaxWidth(150)))
            {
                HandleNextAction();
            }

            GUI.enabled = true;

            if (!string.IsNullOrEmpty(currentActionInfo))
            {
                // Action info containing "Combined" is drawn green; the color is reset to white
                // afterwards so later GUI elements are unaffected.
                if (currentActionInfo.Contains("Combined"))
                {
                    GUI.color = Color.green;
                }

                GUILayout.Box(currentActionInfo);

                GUI.color = Color.white;
            }

            if (!string.IsNullOrEmpty(nextActionInfo))
            {
                if (nextActionInfo.Contains("Combined"))
                {
                    GUI.color = Color.green;
                }

                GUILayout.Box(nextActionInfo);

                GUI.color = Color.white;
            }
        }
    }

    private void ResetDebugValues()
    {
        currentActionInfo = string.Empty;
        nextActionInfo = string.Empty;
    }
}
