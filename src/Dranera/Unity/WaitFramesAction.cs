namespace Dranera.Unity
{
    using System.Collections;

    using UnityEngine;

    /// <summary>
    /// Waits the given number of frames and finishes; the wait runs as a coroutine of the given
    /// behaviour.
    /// </summary>
    public sealed class WaitFramesAction : CoroutineWaitAction
    {
        private readonly int frames;

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitFramesAction"/> class.
        /// </summary>
        /// <param name="context">Behaviour that runs the wait.</param>
        /// <param name="frames">Number of frames to wait.</param>
        public WaitFramesAction(MonoBehaviour context, int frames)
            : base(context)
        {
            this.frames = frames;
        }

        protected override IEnumerator Delay()
        {
            for (var i = 0; i < frames; i++)
            {
                yield return null;
            }
        }
    }
}
