/*
 * Uses the same flow as the healing wait, but for reanimation mode: it flashes the hand over one
 * highlighted soldier of the active mode and completes on the mode's Completed event. A missing or
 * inactive mode interrupts the step. Unlike the healing wait, the completion handler leaves its
 * subscription in place and relies on OnFinish to remove it.
 */
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitBattleSoldierReanimation : WaitUserAction
    {
        private readonly ITutorialHand hand;
        private ReanimationMode controller;

        public WaitBattleSoldierReanimation(MonoBehaviour contextBehaviour, ITutorialHand hand)
            : base(contextBehaviour)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
            this.hand = hand;
        }

        public override void StartWait()
        {
            base.StartWait();
            if (!IsAwaiting)
            {
                return;
            }

            controller = GetModeController();
            if (controller == null || !controller.IsActive)
            {
                Interrupt();
                return;
            }

            var soldiers = controller.Highlights;
            var randomSoldier = soldiers.Random();
            hand.ShowFlashing(randomSoldier);
            controller.Completed += Controller_Completed;
        }

        protected override void OnFinish()
        {
            // This uses Unity's object truth test, so a controller whose component has been
            // destroyed is skipped as well as a null one.
            if (controller)
            {
                controller.Completed -= Controller_Completed;
            }

            hand.Hide();
        }

        private ReanimationMode GetModeController()
        {
            var controllerObject = GameObjectTag.GetObject(GameObjectTagName.ReanimationMode);
            return controllerObject.GetComponent<ReanimationMode>();
        }

        private void Controller_Completed()
        {
            Complete();
        }
    }
}
