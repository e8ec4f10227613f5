/*
 * Completes after a fixed delay, given in seconds to the constructor, using a WaitForSeconds
 * coroutine on the context behaviour. The coroutine handle is kept so OnFinish can stop a pending
 * timer if the step ends first.
 */
using System.Collections;
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitTime : WaitUserAction
    {
        private readonly float time;
        private Coroutine waitCoroutine;

        public WaitTime(MonoBehaviour contextBehaviour, float time)
            : base(contextBehaviour)
        {
            this.time = time;
        }

        public override void StartWait()
        {
            base.StartWait();
            if (!IsAwaiting)
            {
                return;
            }

            // WaitForSeconds counts scaled time, so for example time 2 at a Time.timeScale of 0.5
            // lasts 4 real seconds.
            waitCoroutine = ContextBehaviour.StartCoroutine(WaitCoroutine());
        }

        protected override void OnFinish()
        {
            // stop the pending timer so it cannot complete a finished step
            if (waitCoroutine != null)
            {
                ContextBehaviour.StopCoroutine(waitCoroutine);
                waitCoroutine = null;
            }
        }

        private IEnumerator WaitCoroutine()
        {
            yield return new WaitForSeconds(time);
            // The handle is cleared before Complete, so OnFinish, if Complete reaches it, does not
            // try to stop the coroutine that is running this line.
            waitCoroutine = null;
            Complete();
        }
    }
}
