namespace Dranera.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Runs actions one after another: each starts when the one before it has finished. Interrupting
    /// the sequence interrupts the running action and starts no later one.
    /// </summary>
    public sealed class LinearMultyAction : ExecutingAction
    {
        private readonly List<ExecutingAction> actions;

        private int currentActionIndex = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearMultyAction"/> class.
        /// </summary>
        /// <param name="actions">The actions in the order they run; null items are skipped.</param>
        public LinearMultyAction(params ExecutingAction[] actions)
        {
            this.actions = new List<ExecutingAction>();
            if (actions != null)
            {
                foreach (var action in actions)
                {
                    if (action != null)
                    {
                        this.actions.Add(action);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a sequence of the actions and starts it.
        /// </summary>
        /// <param name="actions">The actions in the order they run.</param>
        /// <returns>The started sequence.</returns>
        public static LinearMultyAction ExecuteSequence(params ExecutingAction[] actions)
        {
            var sequence = new LinearMultyAction(actions);
            sequence.Execute();
            return sequence;
        }

        /// <summary>
        /// Starts the first action.
        /// </summary>
        public override void Execute()
        {
            currentActionIndex = -1;
            ExecuteNext();
        }

        /// <summary>
        /// Interrupts the running action and the sequence.
        /// </summary>
        public override bool TryInterrupt()
        {
            if (!base.TryInterrupt())
            {
                return false;
            }

            if (currentActionIndex >= 0 && currentActionIndex < actions.Count)
            {
                actions[currentActionIndex].TryInterrupt();
            }

            return true;
        }

        private void ExecuteNext()
        {
            if (IsInterrupted)
            {
                return;
            }

            currentActionIndex++;
            if (currentActionIndex >= actions.Count)
            {
                InvokeNextActions();
                return;
            }

            var action = actions[currentActionIndex];
            action.Finished += Action_Finished;
            action.Execute();
        }

        private void Action_Finished(ExecutingAction action)
        {
            action.Finished -= Action_Finished;
            ExecuteNext();
        }
    }
}
