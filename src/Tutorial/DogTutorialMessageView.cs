/*
 * Shows tutorial text next to an animated dog. After the base view starts typing, an empty message
 * hides the bubble. Otherwise the bubble is placed at the left or right anchor, and the dog barks
 * for the time the text is expected to take to type. When the base view reports typing finished,
 * the override below stops the barking, so ending typing early also cuts the bark short.
 */
using Dranera.PocketTroopers.Common.Configuration;

using UnityEngine;

namespace Tutorial
{
    public sealed class DogTutorialMessageView : TutorialMessageView
    {
        [SerializeField]
        private Transform anchorLeft;
        [SerializeField]
        private Transform anchorRight;

        [SerializeField]
        private Transform messagePivot;
        [SerializeField]
        private float leftOffset;
        [SerializeField]
        private float rightOffset;

        [SerializeField]
        private TutorialDog tutorialDog;
        
        public override void Show(Message message)
        {
            base.Show(message);
            var textMessage = (TextMessage)message;

            if (textMessage.IsEmpty)
            {
                this.SetMessageEnabled(false);
            }
            else
            {
                this.SetMessageEnabled(true);

                var text = textMessage.Text;
                // Both operands are cast to float so the fraction is kept; for example, 45
                // characters at 30 per second gives 1.5 seconds rather than 1.
                var time = (float)text.Length / (float)TypeWriter.CharsPerSeconds;

                this.SetPosition(textMessage.MessagePosition);
                // The duration bounds the bark sound and the action animation;
                // TypewriterFinishedTypingEventHandler stops the barking when typing ends.
                this.tutorialDog.StartDogBarking(time);
            }
        }

        private void SetMessageEnabled(bool isEnabled)
        {
            this.messagePivot.gameObject.SetActive(isEnabled);
        }

        protected override void TypewriterFinishedTypingEventHandler()
        {
            this.tutorialDog.StopDogBarking();
        }

        private void SetPosition(TutorialTextMessagePosition mode)
        {
            switch (mode)
            {
                case TutorialTextMessagePosition.DogLeft:
                    // Reparenting first and then setting localPosition places the bubble relative
                    // to the chosen anchor, offset only along x.
                    this.messagePivot.parent = this.anchorLeft;
                    this.messagePivot.localPosition = new Vector3(leftOffset, 0, 0);
                    break;
                case TutorialTextMessagePosition.DogRight:
                    this.messagePivot.parent = this.anchorRight;
                    this.messagePivot.localPosition = new Vector3(rightOffset, 0, 0);
                    break;
                // Any other mode logs a warning and falls back to the right-hand placement.
                default:
                    Logger.LogWarning(string.Format("There is no TutorialTextMessagePosition {0}, set {1} as default",
                                                    mode, TutorialTextMessagePosition.DogRight));
                    this.messagePivot.parent = this.anchorRight;
                    this.messagePivot.localPosition = new Vector3(rightOffset, 0, 0);
                    break;
            }
        }
    }
}
