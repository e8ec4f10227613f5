/*
 * Points the hand at one of the soldiers highlighted by the active healing mode and completes when
 * that mode raises Completed. The step is interrupted if the mode component is missing or
 * inactive. The controller is kept in a field so OnFinish can detach the handler. The completion
 * handler also detaches itself before calling Complete.
 */
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitBattleSoldierHealing : WaitUserAction
    {
        private readonly ITutorialHand hand;
        private readonly GameObjectTagName tag;
        private HealMode controller;

        public WaitBattleSoldierHealing(MonoBehaviour contextBehaviour, ITutorialHand hand)
            : base(contextBehaviour)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
            // The tag is fixed rather than read from parameters, so this wait always looks up the
            // healing mode object.
            tag = GameObjectTagName.HealingMode;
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
            // The chosen soldier is only a visual hint; completion comes from the mode's Completed
            // event, not from a tap on this particular soldier.
            var randomSoldier = soldiers.Random();
            hand.ShowFlashing(randomSoldier);
            controller.Completed += Controller_Completed;
        }

        protected override void OnFinish()
        {
            // Controller may be null after an interrupt.
            if (controller != null)
            {
                controller.Completed -= Controller_Completed;
            }

            hand.Hide();
        }

        private HealMode GetModeController()
        {
            var controllerObject = GameObjectTag.GetObject(tag);
            return controllerObject.GetComponent<HealMode>();
        }

        private void Controller_Completed()
        {
            controller.Completed -= Controller_Completed;
            Complete();
        }
    }
}
