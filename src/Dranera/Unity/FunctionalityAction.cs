namespace Dranera.Unity
{
    using System;

    /// <summary>
    /// Runs a method as a step of a flow and finishes at once.
    /// </summary>
    public sealed class FunctionalityAction : ExecutingAction
    {
        private readonly Action action;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionalityAction"/> class.
        /// </summary>
        /// <param name="action">The method to run.</param>
        public FunctionalityAction(Action action)
        {
            this.action = action;
        }

        /// <summary>
        /// Runs the method and finishes.
        /// </summary>
        public override void Execute()
        {
            if (IsInterrupted)
            {
                return;
            }

            if (action != null)
            {
                action();
            }

            InvokeNextActions();
        }
    }
}
