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

            // Blocks other input until the first screen click.
            tutorialScreen.IsInputBlocked = true;
            tutorialScreen.ScreenClick += TutorialScreen_ScreenClick;
        }

        protected override void OnFinish()
        {
            // do nothing
        }

        private void TutorialScreen_ScreenClick()
        {
            // Unsubscribes itself, so only one click counts; OnFinish cleans up nothing, so an
            // interrupt leaves input blocked.
            tutorialScreen.ScreenClick -= TutorialScreen_ScreenClick;
            tutorialScreen.IsInputBlocked = false;
            Complete();
        }
    }
}
