namespace Dranera.Unity
{
    using System;

    /// <summary>
    /// A step of a visual or timed flow. A step calls <see cref="InvokeNextActions"/> when it has
    /// finished, which lets the flow go on to its next step; an interrupted step finishes no more.
    /// </summary>
    public abstract class ExecutingAction
    {
        #region Public Events

        /// <summary>
        /// Raised when the action has finished.
        /// </summary>
        public event Action<ExecutingAction> Finished;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets an action that does nothing and finishes at once.
        /// </summary>
        public static ExecutingAction Empty
        {
            get { return new FunctionalityAction(() => { }); }
        }

        /// <summary>
        /// Gets a value indicating whether the action has finished.
        /// </summary>
        public bool IsFinished { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the action has been interrupted.
        /// </summary>
        public bool IsInterrupted { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Starts the action.
        /// </summary>
        public abstract void Execute();

        /// <summary>
        /// Interrupts the action, so it does not go on to the next actions.
        /// </summary>
        /// <returns>true when the action was still running; false when it had already finished.</returns>
        public virtual bool TryInterrupt()
        {
            if (IsFinished || IsInterrupted)
            {
                return false;
            }

            IsInterrupted = true;
            return true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Marks the action as finished and lets the flow go on, unless it has been interrupted.
        /// </summary>
        protected void InvokeNextActions()
        {
            if (IsInterrupted || IsFinished)
            {
                return;
            }

            IsFinished = true;
            var handler = Finished;
            if (handler != null)
            {
                handler(this);
            }
        }

        #endregion
    }
}
