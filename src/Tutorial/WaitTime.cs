using System.Collections;
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitTime : WaitUserAction
    {
        private readonly float time;

        public WaitTime(MonoBehaviour contextBehaviour, float time)
            : base(contextBehaviour)
        {
            this.time = time;
        }

        public override void StartWait()
        {
            base.StartWait();
            ContextBehaviour.StartCoroutine(WaitCoroutine());
        }

        protected override void OnFinish()
        {
            // do nothing
        }

        private IEnumerator WaitCoroutine()
        {
            // WaitForSeconds uses scaled time, so a timeScale of 0 stalls this step.
            yield return new WaitForSeconds(time);
            Complete();
        }
    }
}
