namespace Dranera.Unity
{
    using System.Collections;

    using UnityEngine;

    /// <summary>
    /// Waits the given time (scaled game time) and finishes; the wait runs as a coroutine of the
    /// given behaviour.
    /// </summary>
    public sealed class WaitForSecondsAction : ExecutingAction
    {
        private readonly MonoBehaviour context;

        private readonly float seconds;

        private Coroutine coroutine;

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitForSecondsAction"/> class.
        /// </summary>
        /// <param name="context">Behaviour that runs the wait.</param>
        /// <param name="seconds">Time to wait in seconds.</param>
        public WaitForSecondsAction(MonoBehaviour context, float seconds)
        {
            this.context = context;
            this.seconds = seconds;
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

        private IEnumerator Wait()
        {
            yield return new WaitForSeconds(seconds);
            InvokeNextActions();
        }
    }
}
