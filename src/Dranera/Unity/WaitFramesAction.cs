namespace Dranera.Unity
{
    using System.Collections;

    using UnityEngine;

    /// <summary>
    /// Waits the given number of frames and finishes; the wait runs as a coroutine of the given
    /// behaviour.
    /// </summary>
    public sealed class WaitFramesAction : ExecutingAction
    {
        private readonly MonoBehaviour context;

        private readonly int frames;

        private Coroutine coroutine;

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitFramesAction"/> class.
        /// </summary>
        /// <param name="context">Behaviour that runs the wait.</param>
        /// <param name="frames">Number of frames to wait.</param>
        public WaitFramesAction(MonoBehaviour context, int frames)
        {
            this.context = context;
            this.frames = frames;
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
            for (var i = 0; i < frames; i++)
            {
                yield return null;
            }

            InvokeNextActions();
        }
    }
}
