/*
 * Points the tutorial hand at the first occupied slot of the soldier recruitment controller. The
 * step completes when any occupied recruitment slot is selected. The controller is found through
 * its object tag each time the step starts and is kept so OnFinish can unsubscribe from its
 * occupied slots. If nothing is occupied, an error is logged and the step is interrupted.
 */
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitRookieSelected : WaitUserAction
    {
        private ITutorialHand hand;
        /// <summary>
        /// Stays null when the location check interrupts before StartWait reaches it; OnFinish
        /// tests for that.
        /// </summary>
        private SoldierRecruitmentController soldierCreationController;

        public WaitRookieSelected(MonoBehaviour contextBehaviour, ITutorialHand hand) : base(contextBehaviour)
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
            
            soldierCreationController = GetSoldierCreationController();
            SoldierCreationSlotView slot = GetRookieSlot(soldierCreationController);

            // This uses Unity's object truth test, which is false for null and also for a
            // destroyed view.
            if (slot)
            {
                // Handlers go on every occupied slot, so picking any rookie counts, not only the
                // one under the hand.
                AddSlotsEventHandlers(soldierCreationController.OccupiedSlots);
                PointHandOnSlot(slot);
            }
            else
            {
                Logger.LogError("There is no rookies available.", "UNGROUPED");
                Interrupt();
            }
        }

        protected override void OnFinish()
        {
            if (soldierCreationController != null)
            {
                // OccupiedSlots is read again here; the handlers are removed from whatever slots
                // it returns at finish time.
                RemoveSlotsEventHandlers(soldierCreationController.OccupiedSlots);
            }

            hand.Hide();
        }
        
        private void PointHandOnSlot(SoldierCreationSlotView slot)
        {
            GameObject slotObject = slot.gameObject;
            float slotMeshHeight = 0.8f;
            
            var focusGameObject = new GameObject("SoldierSlot_TutorialHandFocus");
            Transform focusTransform = focusGameObject.transform;
            focusTransform.parent = slotObject.transform; // attached to slot to globally synchronize position and attach/detach
            // The focus point is raised 0.4 units, half of slotMeshHeight, above the slot's
            // origin, and it follows the slot because it is parented to it.
            focusTransform.localPosition = Vector3.zero + new Vector3(0, slotMeshHeight / 2, 0);
            focusTransform.localRotation = Quaternion.identity;
            focusTransform.localScale = Vector3.one;
            
            hand.ShowFlashing(focusGameObject);
        }

        private void AddSlotsEventHandlers(System.Collections.Generic.IEnumerable<SoldierCreationSlotView> slots)
        {
            foreach (SoldierCreationSlotView slot in slots)
            {
                slot.Selected += Slot_Selected;
            }
        }
        
        private void RemoveSlotsEventHandlers(System.Collections.Generic.IEnumerable<SoldierCreationSlotView> slots)
        {
            foreach (SoldierCreationSlotView slot in slots)
            {
                slot.Selected -= Slot_Selected;
            }
        }

        private SoldierCreationSlotView GetRookieSlot(SoldierRecruitmentController soldierCreationController)
        {
            SoldierCreationSlotView[] slots = soldierCreationController.OccupiedSlots;
            // The first occupied slot is the target; an empty array gives null, which StartWait
            // treats as no rookie available.
            return slots.Length > 0 ? slots[0] : null;
        }
        
        private SoldierRecruitmentController GetSoldierCreationController()
        {
            var controllerObject = GameObjectTag.GetObject(GameObjectTagName.SoldierRecruitmentController);
            return controllerObject.GetComponent<SoldierRecruitmentController>();
        }
        
        private void Slot_Selected(SoldierCreationSlotView slot)
        {
            Complete();
        }
    }
}
