/*
 * Base class for tutorial steps played on the skills grid of the currently shown soldier. When a
 * step starts and passes the location check, it finds the soldier switcher, the current soldier
 * and the grid view through object tags. Any switch to another soldier interrupts the step,
 * because the soldier is read only once. Subclasses call base.StartWait and then check
 * SelectedSoldier, and they call base.OnFinish so the switcher handlers are removed and the hand
 * is hidden. GetSlotsForMerge gives subclasses a source and destination pair of same-named skills
 * for the hand to swipe between.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

namespace Tutorial
{
    public abstract class WaitSkillsGridSkillInteraction : WaitUserAction
    {
        protected ITutorialHand Hand { get; private set; }
        
        protected Soldier SelectedSoldier { get; private set; }
        
        protected SkillsGridView SkillsGridView { get; private set; }
        
        protected SoldierSlotsSwitcher SoldierSwitcher { get; private set; }
        
        protected WaitSkillsGridSkillInteraction(MonoBehaviour contextBehaviour, ITutorialHand hand) : base(contextBehaviour)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
            Hand = hand;               
        }
        
        public override void StartWait()
        {
            base.StartWait();
            if (IsAwaiting)
            {
                Initialize();
            }
        }

        protected override void OnFinish()
        {
            if (SoldierSwitcher != null)
            {
                SoldierSwitcher.MovedBackward -= SoldierSwitcher_SoldierSwitched;
                SoldierSwitcher.MovedForward -= SoldierSwitcher_SoldierSwitched;
            }

            Hand.Hide();
        }
        
        /// <summary>
        /// Active slots are searched first, so a pair that fills an active slot is preferred.
        /// Passive-only pairs are tried only when isEquipOnly is false. The result is ordered
        /// source then destination, or null when no two skills share a name.
        /// </summary>
        protected SkillSlot[] GetSlotsForMerge(bool isEquipOnly = false)
        {
            SkillSlot[] skillsForMerge;
            
            for (int i = 0; i < SelectedSoldier.ActiveSkillSlots.Count; i++)
            {
                ActiveSkillSlot activeSlot = SelectedSoldier.ActiveSkillSlots[i];
                if (TryFindPairForMerdge(activeSlot, SelectedSoldier.SkillsCollection.SkillSlots, out skillsForMerge))
                {
                    return skillsForMerge;
                }
            }

            if (!isEquipOnly)
            {
                foreach (SkillSlot passiveSlot in SelectedSoldier.SkillsCollection.SkillSlots)
                {
                    // Active slots inside SkillsCollection were already tried in the first loop,
                    // so they are skipped here.
                    if (passiveSlot is ActiveSkillSlot)
                    {
                        continue;
                    }

                    if (TryFindPairForMerdge(passiveSlot, SelectedSoldier.SkillsCollection.SkillSlots, out skillsForMerge))
                    {
                        return skillsForMerge;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the first other filled slot whose skill name matches slot1. An empty slot1 or no
        /// match returns false with a null array.
        /// </summary>
        private bool TryFindPairForMerdge(SkillSlot slot1, IEnumerable<SkillSlot> skillSlots, out SkillSlot[] skillsForMerge)
        {
            skillsForMerge = null;
            
            if (slot1.IsEmpty)
            {
                return false;
            }

            foreach (SkillSlot slot2 in skillSlots)
            {
                if (slot2.IsEmpty || slot1.Index == slot2.Index)
                {
                    continue;
                }

                bool canMerge = slot1.Skill.Name == slot2.Skill.Name;
                if (canMerge)
                {
                    // When slot1 is active, it becomes the destination. For example, an active
                    // slot at index 0 and a passive slot at index 5, both holding Heal, give [5,
                    // 0], so the hand swipes from the passive slot to the active one.
                    SkillSlot sourceSlot = slot1 is ActiveSkillSlot ? slot2 : slot1;
                    SkillSlot destinationSlot = slot1 is ActiveSkillSlot ? slot1 : slot2;
                    skillsForMerge = new[] { sourceSlot, destinationSlot };
                    
                    return true;
                }
            }

            return false;
        }

        private void Initialize()
        {
            SoldierSwitcher = GameObjectTag.GetObject(GameObjectTagName.SoldierSwitcher).GetComponent<SoldierSlotsSwitcher>();
            
            if (SoldierSwitcher != null)
            {
                // Both directions route to the same handler, since either move changes the shown
                // soldier.
                SoldierSwitcher.MovedBackward += SoldierSwitcher_SoldierSwitched;
                SoldierSwitcher.MovedForward += SoldierSwitcher_SoldierSwitched;
                SoldierSlot currentSlot = SoldierSwitcher.CurrentObject;
                // The switcher's current slot is cast to Soldier, so it must hold a Soldier for
                // the grid steps to work.
                SelectedSoldier = (Soldier) currentSlot.Soldier;
                SkillsGridView = GameObjectTag.GetObject(GameObjectTagName.SkillsGridView).GetComponent<SkillsGridView>();
            }
            else
            {
                Interrupt();
            }
        }

        private void SoldierSwitcher_SoldierSwitched(SoldierSlot soldierSlot)
        {
            Interrupt();
        }
    }
}
