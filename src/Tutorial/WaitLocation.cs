/*
 * Completes once TutorialLocation.Check reports the named location, testing once per frame in a
 * coroutine that runs on the context behaviour. The name comes from the constructor or from the
 * location parameter, and Initialize overwrites any constructor value. OnFinish has nothing to
 * release because the coroutine exits on its own once IsAwaiting is false.
 */
using System.Collections;
using UnityEngine;

namespace Tutorial
{
    public class WaitLocation : WaitUserAction
    {
        private string locationName;

        public WaitLocation(MonoBehaviour contextBehaviour, string locationName)
            : base(contextBehaviour)
        {
            this.locationName = locationName;
        }

        public WaitLocation(MonoBehaviour contextBehaviour)
            : base(contextBehaviour)
        {
        }

        public override void Initialize(Dranera.PocketTroopers.Common.Configuration.TutorialWaitUserAction userAction)
        {
            base.Initialize(userAction);
            locationName = userAction.GetStringParameter(Dranera.PocketTroopers.Common.Configuration.TutorialParameterName.TutorialWaitUserLocation);
        }

        public override void StartWait()
        {
            base.StartWait();
            ContextBehaviour.StartCoroutine(WaitCurrentLocation());
        }

        protected override void OnFinish()
        {
            // do nothing
        }

        private IEnumerator WaitCurrentLocation()
        {
            // Polled every frame until the location matches or the step ends.
            while (IsAwaiting && !TutorialLocation.Check(locationName))
            {
                yield return null;
            }

            // The loop also exits when the step has already finished some other way, so this
            // re-check keeps Complete from running on a finished step.
            if (IsAwaiting)
            {
                Complete();
            }
        }
    }
}
