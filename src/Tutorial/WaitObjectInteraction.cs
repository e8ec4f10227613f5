/*
 * Waits for a tap on a world object chosen by tag. StartWait finds the tagged object, takes its
 * TapInteractiveObject component, listens for Tap and flashes the hand over the object. Any Tap
 * event completes the step, whatever its arguments. The tag comes from an integer parameter read
 * in Initialize, and OnFinish detaches the tap handler and hides the hand.
 */
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitObjectInteraction : WaitUserAction
    {
        private ITutorialHand hand;
        private TapInteractiveObject interactiveObject;
        private GameObjectTagName interactiveObjectTag;

        public WaitObjectInteraction(MonoBehaviour contextBehaviour, ITutorialHand hand)
            : base(contextBehaviour)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
            this.hand = hand;
        }

        public override void Initialize(TutorialWaitUserAction userAction)
        {
            base.Initialize(userAction);
            // The integer is cast straight to the tag enum; if Initialize has not run, StartWait
            // looks up the enum's default value.
            interactiveObjectTag = (GameObjectTagName)userAction.GetIntegerParameter(TutorialParameterName.TutorialInteractiveObjectTag);
        }

        public override void StartWait()
        {
            base.StartWait();
            if (!IsAwaiting)
            {
                return;
            }

            var objectToHighlight = GameObjectTag.GetObject(interactiveObjectTag);
            interactiveObject = objectToHighlight.GetComponent<TapInteractiveObject>();
            interactiveObject.Tap += InteractiveObject_Tap;
            hand.ShowFlashing(objectToHighlight);
        }

        protected override void OnFinish()
        {
            if (interactiveObject != null)
            {
                interactiveObject.Tap -= InteractiveObject_Tap;
            }

            hand.Hide();
        }

        private void InteractiveObject_Tap(ObjectInteractionEventArgs e)
        {
            Complete();
        }
    }
}
