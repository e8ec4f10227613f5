/*
 * Teaches the player to tap a skill in the skills grid. The hand flashes on the first filled slot,
 * and the step completes when the skill info popup opens. No tap event is used: a coroutine polls
 * each frame for that popup while the step is awaiting. The base class unsubscribes and hides the
 * hand when the step finishes.
 */
using System.Collections;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitSkillTap : WaitSkillsGridSkillInteraction
    {
        public WaitSkillTap(MonoBehaviour contextBehaviour, ITutorialHand hand) : base(contextBehaviour, hand)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
        }
        
        public override void StartWait()
        {
            base.StartWait();
            if (!IsAwaiting)
            {
                return;
            }

            // Unity runs a coroutine at once up to its first yield. If the popup is already open,
            // Complete happens inside this call.
            ContextBehaviour.StartCoroutine(WaitPopup());
            // This second check skips showing the hand when the coroutine has already completed
            // the step.
            if (IsAwaiting)
            {
                ShowHand();
            }
        }

        /// <summary>
        /// Active slots come first, skipping locked ones, and then passive slots. The first filled
        /// slot found is returned, or null if the soldier has no skills.
        /// </summary>
        private SkillSlot GetSlot()
        {
            IList<ActiveSkillSlot> activeSlots = SelectedSoldier.ActiveSkillSlots;
            foreach (ActiveSkillSlot slot in activeSlots)
            {
                if (slot.State == SlotState.Locked)
                {
                    continue; 
                }
                    
                if (!slot.IsEmpty)
                {
                    return slot;        
                }
            }
                
            List<SkillSlot> passiveSlots = SelectedSoldier.PassiveSkillSlots;
            foreach (SkillSlot slot in passiveSlots)
            {
                if (!slot.IsEmpty)
                {
                    return slot;        
                }
            }

            return null;
        }

        private void ShowHand()
        {
            SkillSlot slot = GetSlot();

            if (slot != null)
            {
                Transform slotViewTransform = SkillsGridView.GetSkillSlotViewTransform(slot.Index);
                Hand.ShowFlashing(slotViewTransform.gameObject);
            }
            else
            {
                Interrupt();
            }
        }

        private IEnumerator WaitPopup()
        {
            while (IsAwaiting)
            {
                if (!PopupManager.IsPopupActive<PopupSkillInfo>())
                {
                    // Yielding null waits one frame; the loop also ends when the step finishes any
                    // other way, because IsAwaiting turns false.
                    yield return null;
                }
                else
                {
                    Complete();
                    break;
                }
            }
        }
    }
}
