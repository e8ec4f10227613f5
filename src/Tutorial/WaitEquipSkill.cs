/*
 * Teaches the player to drag a skill onto an active skill slot of the soldier shown in the skills
 * grid. The hand swipes from a source slot to a destination slot. It prefers a same-named pair
 * that involves an active slot, and otherwise uses a passive skill and a free active slot.
 * Equipping completes the step, while any other change to the skills collection interrupts it.
 */
using Dranera.PocketTroopers.Common;
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitEquipSkill : WaitSkillsGridSkillInteraction
    {
        public WaitEquipSkill(MonoBehaviour contextBehaviour, ITutorialHand hand) : base(contextBehaviour, hand)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
        }
        
        public override void StartWait()
        {
            base.StartWait();
            
            if (SelectedSoldier != null)
            {
                // Both events are needed: SkillEquipped ends the step successfully, and Changed
                // ends it as impossible.
                SelectedSoldier.SkillEquipped += SelectedSoldier_SkillEquipped;
                SelectedSoldier.SkillsCollection.Changed += SkillsCollection_Changed;
                ShowHand();
            }
        }
        
        protected override void OnFinish()
        {
            base.OnFinish();

            if (SelectedSoldier != null)
            {
                SelectedSoldier.SkillEquipped -= SelectedSoldier_SkillEquipped;
                SelectedSoldier.SkillsCollection.Changed -= SkillsCollection_Changed;
            }
        }

        /// <summary>
        /// Picks the first unlocked empty active slot as the destination and the first filled
        /// passive slot as the source. The result is ordered source then destination, and it is
        /// null if either one is missing.
        /// </summary>
        private SkillSlot[] GetSlotsForEquip()
        {
            SkillSlot skill = null;
            SkillSlot slot = null;

            foreach (ActiveSkillSlot activeSkillSlot in SelectedSoldier.ActiveSkillSlots)
            {
                if (activeSkillSlot.State == SlotState.Locked)
                {
                    // A locked slot cannot receive a skill, so it is never chosen as the
                    // destination even when empty.
                    continue; 
                }

                if (activeSkillSlot.IsEmpty)
                {
                    slot = activeSkillSlot;
                    break;
                }
            }
            
            foreach (SkillSlot passiveSkillSlot in SelectedSoldier.PassiveSkillSlots)
            {
                if (!passiveSkillSlot.IsEmpty)
                {
                    skill = passiveSkillSlot;
                    break;
                } 
            }

            if (slot != null && skill != null)
            {
                return new[] { skill, slot };
            }
            
            return null;
        }

        private SkillSlot[] GetTargetSlots()
        {
            SkillSlot[] targetSlots = GetSlotsForMerge(true);
            // Passing true limits the merge search to pairs that start from an active slot.
            return targetSlots != null ? targetSlots : GetSlotsForEquip();
        }

        private void ShowHand()
        {
            SkillSlot[] targetSlots = GetTargetSlots();

            if (targetSlots != null)
            {
                SkillView sourceSkillView = SkillsGridView.GetSkillView(targetSlots[0].Index);
                // The source is the skill's own view when one exists, otherwise the slot's view.
                Transform sourceViewTransform = sourceSkillView == null ? SkillsGridView.GetSkillSlotViewTransform(targetSlots[0].Index) : sourceSkillView.transform;
                Transform destinationViewTransform = SkillsGridView.GetSkillSlotViewTransform(targetSlots[1].Index);
                Hand.ShowSwiping(sourceViewTransform.gameObject, destinationViewTransform.gameObject);
            }
            else
            {
                Interrupt();
            }
        }

        private void SkillsCollection_Changed()
        {
            // Checking IsAwaiting keeps a change that arrives after the step has finished from
            // interrupting a second time.
            if (IsAwaiting)
            {
                Interrupt();
            }
        }

        private void SelectedSoldier_SkillEquipped()
        {
            Complete();
        }
    }
}
