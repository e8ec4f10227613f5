namespace Dranera.Unity
{
    using System.Collections;

    using UnityEngine;

    /// <summary>
    /// Waits the given time (scaled game time) and finishes; the wait runs as a coroutine of the
    /// given behaviour.
    /// </summary>
    public sealed class WaitForSecondsAction : CoroutineWaitAction
    {
        private readonly float seconds;

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitForSecondsAction"/> class.
        /// </summary>
        /// <param name="context">Behaviour that runs the wait.</param>
        /// <param name="seconds">Time to wait in seconds.</param>
        public WaitForSecondsAction(MonoBehaviour context, float seconds)
            : base(context)
        {
            this.seconds = seconds;
        }

        protected override IEnumerator Delay()
        {
            yield return new WaitForSeconds(seconds);
        }
    }
}
