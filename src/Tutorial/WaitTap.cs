/*
 * Waits for any tap on the tutorial screen overlay and blocks other input while it waits.
 * StartWait turns the block on together with the click subscription, and OnFinish undoes both.
 * This keeps the overlay from swallowing input after the step ends.
 */
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitTap : WaitUserAction
    {
        private readonly ITutorialScreenInput tutorialScreen;

        public WaitTap(MonoBehaviour contextBehaviour, ITutorialScreenInput tutorialScreen)
            : base(contextBehaviour)
        {
            this.tutorialScreen = tutorialScreen;
        }

        public override void StartWait()
        {
            base.StartWait();
            if (!IsAwaiting)
            {
                return;
            }

            // This is reached only when the base left the step awaiting, so an early exit never
            // turns on the input block.
            tutorialScreen.IsInputBlocked = true;
            tutorialScreen.ScreenClick += TutorialScreen_ScreenClick;
        }

        protected override void OnFinish()
        {
            tutorialScreen.ScreenClick -= TutorialScreen_ScreenClick;
            tutorialScreen.IsInputBlocked = false;
        }

        private void TutorialScreen_ScreenClick()
        {
            // Complete runs OnFinish, which unsubscribes, so only one click counts.
            Complete();
        }
    }
}
