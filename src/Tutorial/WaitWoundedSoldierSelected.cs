/*
 * Points the tutorial hand at a random occupied soldier slot in room LVL1. The step completes when
 * any of those slots is selected. While it waits, every soldier status change in the player's army
 * makes it query the room again, and it is interrupted once no occupied slot is left. OnFinish
 * removes the slot and army handlers that were attached.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;
using Dranera.PocketTroopers;

namespace Tutorial
{
    public sealed class WaitWoundedSoldierSelected : WaitUserAction
    {
        /// <summary>
        /// Set only after a slot is found, so it stays null when StartWait interrupts early.
        /// </summary>
        private Army army;
        private ITutorialHand hand;
        /// <summary>
        /// Kept so OnFinish unsubscribes from the same slots that StartWait subscribed to.
        /// </summary>
        private List<SoldierSlot> slots;

        public WaitWoundedSoldierSelected(MonoBehaviour contextBehaviour, ITutorialHand hand) : base(contextBehaviour)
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

            slots = GetSlots();
            // A null pick interrupts below; slots is already set by then, so OnFinish still walks
            // it.
            SoldierSlot slot = slots.Random();

            if (slot == null)
            {
                Interrupt();

                return;
            }
            
            AddSlotsEventHandlers();
            army = GameContext.Game.Player.Army;
            // Subscribed after the slot check, so an early interrupt leaves no army handler to
            // remove.
            army.SoldierStatusChanged += Army_SoldierStatusChanged;
            PointHandOnSlot(slot);
        }

        /// <summary>
        /// slots is null if the base location check interrupted before it was set.
        /// </summary>
        protected override void OnFinish()
        {
            if (slots != null)
            {
                RemoveSlotsEventHandlers();
            }

            if (army != null)
            {
                army.SoldierStatusChanged -= Army_SoldierStatusChanged;
            }
            hand.Hide();
        }

        private void AddSlotsEventHandlers()
        {
            foreach (SoldierSlot slot in slots)
            {
                slot.Selected += Slot_Selected;
            }
        }
        
        private void RemoveSlotsEventHandlers()
        {
            foreach (SoldierSlot slot in slots)
            {
                slot.Selected -= Slot_Selected;
            }
        }

        private List<SoldierSlot> GetSlots()
        {
            PlayerSoldierSlotsController slotsController = Singleton<PlayerSoldierSlotsController>.Instance;
            // Only occupied slots in LVL1 are returned.
            return slotsController.GetSlotsInRoom(RoomName.LVL1, slot => !slot.IsEmpty);
        }
        
        private void PointHandOnSlot(SoldierSlot slot)
        {
            GameObject slotObject = slot.gameObject;
            float slotMeshHeight = 0.8f;

            var focusGameObject = new GameObject("SoldierSlot_TutorialHandFocus");
            Transform focusTransform = focusGameObject.transform;
            focusTransform.parent = slotObject.transform; // attached to slot to globally synchronize position and attach/detach
            // The focus child sits 0.4 units, half the slot mesh height, above the slot's origin,
            // and moves with the slot.
            focusTransform.localPosition = Vector3.zero + new Vector3(0, slotMeshHeight / 2, 0);
            focusTransform.localRotation = Quaternion.identity;
            focusTransform.localScale = Vector3.one;

            hand.ShowFlashing(focusGameObject);
        }
        
        /// <summary>
        /// Re-queries on each soldier status change; a null or empty result interrupts, as no
        /// occupied slot remains to select.
        /// </summary>
        private void Army_SoldierStatusChanged(SoldierStateChangedEventArgs e)
        {
            var newSlots = GetSlots();
            // The fresh list is used only for this emptiness test; the Selected handlers stay on
            // the slots found at start.
            if (newSlots == null || newSlots.Count == 0)
            {
                Interrupt();
            }
        }

        private void Slot_Selected(SoldierSlotSelectedEventArgs e)
        {
            Complete();
        }
    }
}
