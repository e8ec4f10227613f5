/*
 * Guides the player to buy a configured number of passive skills for the soldier shown in the
 * skills grid. StartWait first checks that enough passive slots are empty, then listens for
 * purchases and flashes the hand on an empty slot. Each purchase either moves the hand to the next
 * empty slot or completes the step, and the step is interrupted when slots run short.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitBuySkill : WaitSkillsGridSkillInteraction
    {
        private int itemsCount;
        private int repeatTimes;
        
        public WaitBuySkill(MonoBehaviour contextBehaviour, ITutorialHand hand) : base(contextBehaviour, hand)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
        }
        
        public override void Initialize(TutorialWaitUserAction userAction)
        {
            base.Initialize(userAction);
            
            // Read here, before StartWait, because HasEmptySlots and the purchase handler both
            // compare against it.
            repeatTimes = userAction.GetIntegerParameter(TutorialParameterName.RepeatTimes);
        }
        
        public override void StartWait()
        {
            base.StartWait();
            
            // SelectedSoldier stays null when the base class found no soldier switcher, so nothing
            // is hooked then.
            if (SelectedSoldier != null)
            {
                itemsCount = 0;
                
                if (HasEmptySlots())
                {
                    SelectedSoldier.SkillPurchased += SelectedSoldier_SkillPurchased;
                    GameObject target = GetTargetSlot();
                    ShowHand(target);
                }
                else
                {
                    Interrupt();
                }
            }
        }

        protected override void OnFinish()
        {
            base.OnFinish();

            if (SelectedSoldier != null)
            {
                SelectedSoldier.SkillPurchased -= SelectedSoldier_SkillPurchased;
            }
        }

        /// <summary>
        /// Returns the view of the first empty passive slot in list order, or null when every slot
        /// is filled.
        /// </summary>
        private GameObject GetTargetSlot()
        {
            List<SkillSlot> slots = SelectedSoldier.PassiveSkillSlots;
            foreach (SkillSlot slot in slots)
            {
                if (slot.IsEmpty)
                {
                    Transform slotViewTransform = SkillsGridView.GetSkillSlotViewTransform(slot.Index);
                    return slotViewTransform.gameObject;
                }
            }
            
            return null;
        }

        private void ShowHand(GameObject target)
        {
            if (target != null)
            {
                Hand.ShowFlashing(target);
            }
            else
            {
                Interrupt();
            }
        }

        /// <summary>
        /// All purchases must fit up front: with repeatTimes 2, one empty slot interrupts at once,
        /// while three empty slots let the step start.
        /// </summary>
        private bool HasEmptySlots()
        {
            int count = 0;
            foreach (SkillSlot skillSlot in SelectedSoldier.PassiveSkillSlots)
            {
                if (skillSlot.IsEmpty)
                {
                    count++;
                }
            }

            return count >= repeatTimes;
        }

        private void SelectedSoldier_SkillPurchased(SkillSlot skillSlot)
        {
            itemsCount++;
            
            // With repeatTimes 2, the first purchase makes itemsCount 1 and the hand moves on; the
            // second makes it 2 and completes.
            if (itemsCount < repeatTimes)
            {
                GameObject target = GetTargetSlot();
                ShowHand(target);
            }
            else
            {
                Complete();
            }
        }
    }
}
