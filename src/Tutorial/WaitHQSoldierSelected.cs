/*
 * Points the tutorial hand at a randomly chosen occupied soldier slot in the HQ room. The step
 * completes when the player selects any of those occupied slots, not just the one under the hand.
 * It is interrupted if no slot can be chosen. The slot list is kept so that OnFinish can
 * unsubscribe from the same slots.
 */
using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitHQSoldierSelected : WaitUserAction
    {
        private readonly ITutorialHand hand;
        /// <summary>
        /// Set in GetSlotToPointOn; it stays null if the location check interrupts first, which is
        /// why OnFinish tests it.
        /// </summary>
        private System.Collections.Generic.List<SoldierSlot> slots;

        public WaitHQSoldierSelected(MonoBehaviour contextBehaviour, ITutorialHand hand) : base(contextBehaviour)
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
            
            SoldierSlot slot = GetSlotToPointOn();

            if (slot == null)
            {
                // slots is already assigned here, so OnFinish unsubscribes handlers that were
                // never added; removing a handler that is not attached has no effect on a C#
                // event.
                Interrupt();

                return;
            }

            AddSlotsEventHandlers();
            PointHandOnSlot(slot);
        }

        protected override void OnFinish()
        {
            if (slots != null)
            {
                RemoveSlotsEventHandlers();
            }

            hand.Hide();
        }

        private SoldierSlot GetSlotToPointOn()
        {
            PlayerSoldierSlotsController slotsController = Singleton<PlayerSoldierSlotsController>.Instance;
            // Only occupied slots are kept, so an empty HQ leaves nothing for Random to return.
            slots = slotsController.GetSlotsInRoom(RoomName.HQ, slot => !slot.IsEmpty);

            return slots.Random();
        }

        private void PointHandOnSlot(SoldierSlot slot)
        {
            GameObject slotObject = slot.gameObject;
            // The focus point sits half this height, 0.4 units, above the slot's origin along its
            // local Y axis.
            float slotMeshHeight = 0.8f;

            var focusGameObject = new GameObject("SoldierSlot_TutorialHandFocus");
            Transform focusTransform = focusGameObject.transform;
            focusTransform.parent = slotObject.transform; // attached to slot to globally synchronize position and attach/detach
            focusTransform.localPosition = Vector3.zero + new Vector3(0, slotMeshHeight / 2, 0);
            focusTransform.localRotation = Quaternion.identity;
            focusTransform.localScale = Vector3.one;

            hand.ShowFlashing(focusGameObject);
        }

        private void AddSlotsEventHandlers()
        {
            foreach (SoldierSlot slot in slots)
            {
                slot.Selected += Slot_Selected;
            }
        }

        private void Slot_Selected(SoldierSlotSelectedEventArgs e)
        {
            Complete();
        }

        private void RemoveSlotsEventHandlers()
        {
            foreach (SoldierSlot slot in slots)
            {
                slot.Selected -= Slot_Selected;
            }
        }
    }
}
