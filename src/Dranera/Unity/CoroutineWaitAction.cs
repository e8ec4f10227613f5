namespace Dranera.Unity
{
    using System.Collections;

    using UnityEngine;

    /// <summary>
    /// Waits and finishes; the wait runs as a coroutine of the given behaviour and can be
    /// interrupted.
    /// </summary>
    public abstract class CoroutineWaitAction : ExecutingAction
    {
        private readonly MonoBehaviour context;

        private Coroutine coroutine;

        /// <summary>
        /// Initializes a new instance of the <see cref="CoroutineWaitAction"/> class.
        /// </summary>
        /// <param name="context">Behaviour that runs the wait.</param>
        protected CoroutineWaitAction(MonoBehaviour context)
        {
            this.context = context;
        }

        /// <summary>
        /// Starts waiting.
        /// </summary>
        public override void Execute()
        {
            if (IsInterrupted)
            {
                return;
            }

            coroutine = context.StartCoroutine(Wait());
        }

        /// <summary>
        /// Stops waiting.
        /// </summary>
        public override bool TryInterrupt()
        {
            if (!base.TryInterrupt())
            {
                return false;
            }

            if (coroutine != null && context != null)
            {
                context.StopCoroutine(coroutine);
            }

            return true;
        }

        /// <summary>
        /// The wait itself.
        /// </summary>
        protected abstract IEnumerator Delay();

        private IEnumerator Wait()
        {
            yield return Delay();
            InvokeNextActions();
        }
    }
}
