/*
 * Base button wait: it finds a UI button by tag, flashes the hand over it and completes on the
 * button's first click. The tag is normally read from the MenuButtonTag parameter in Initialize,
 * and subclasses may preset it. If no object carries the tag, an error is logged and the step is
 * interrupted. OnFinish detaches the click handler and hides the hand; the air strike subclass
 * extends StartWait and OnFinish by calling these versions first.
 */
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

namespace Tutorial
{
    public class WaitButtonClick : WaitUserAction
    {
        private readonly ITutorialHand hand;
        private UIEventButton button;

        public WaitButtonClick(MonoBehaviour contextBehaviour, ITutorialHand hand)
            : base(contextBehaviour)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
            this.hand = hand;
        }

        public GameObjectTagName ButtonTag { get; set; }

        public override void Initialize(TutorialWaitUserAction userAction)
        {
            base.Initialize(userAction);
            ButtonTag = (GameObjectTagName)userAction.GetIntegerParameter(TutorialParameterName.MenuButtonTag);
        }

        public override void StartWait()
        {
            base.StartWait();
            if (!IsAwaiting)
            {
                return;
            }

            var buttonObject = GameObjectTag.GetObject(ButtonTag);
            // This uses Unity's object truth test, so a missing object and a destroyed one both
            // take the error branch.
            if (buttonObject)
            {
                button = buttonObject.GetComponentsInChildren<UIEventButton>(true)[0];
                button.Click += Button_Click;
                hand.ShowFlashing(buttonObject);
            }
            else
            {
                Logger.LogError(string.Format("Cannot find button with tag value {0}.", ButtonTag), "TUTORIAL");
                Interrupt();
            }
        }

        protected override void OnFinish()
        {
            // The button is set only when the tagged object was found, so after the error branch
            // there is no handler to detach.
            if (button)
            {
                button.Click -= Button_Click;
            }

            if (hand != null)
            {
                hand.Hide();
            }
        }

        private void Button_Click()
        {
            Complete();
        }
    }
}
