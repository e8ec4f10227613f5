/*
 * Teaches the player to merge two skills with the same name for the soldier shown in the skills
 * grid. StartWait checks that such a pair exists, then hooks the merge event and swipes the hand
 * between the pair that GetSlotsForMerge picks. A merge logs tutorial completion to analytics and
 * completes the step.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitMergeSkill : WaitSkillsGridSkillInteraction
    {
        public WaitMergeSkill(MonoBehaviour contextBehaviour, ITutorialHand hand) : base(contextBehaviour, hand)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
        }

        public override void StartWait()
        {
            base.StartWait();

            if (SelectedSoldier != null)
            {
                if (HasSkillsToMerge(SelectedSoldier.SkillsCollection))
                {
                    SelectedSoldier.SkillMerged += SelectedSoldier_SkillMerged;
                    ShowHand();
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
                SelectedSoldier.SkillMerged -= SelectedSoldier_SkillMerged;
            }
        }

        /// <summary>
        /// Compares every filled slot with every other filled slot by skill name. For example, Heal
        /// at index 0, an empty slot at index 1 and Heal at index 2 return true on the first outer
        /// pass.
        /// </summary>
        private bool HasSkillsToMerge(ISkillsCollection skillsCollection)
        {
            foreach (SkillSlot skillSlot in skillsCollection.SkillSlots)
            {
                if (skillSlot.IsEmpty)
                {
                    continue;
                }
                
                foreach (SkillSlot slot in skillsCollection.SkillSlots)
                {
                    // Skipping the same index keeps a slot from pairing with itself.
                    if (slot.IsEmpty || slot.Index == skillSlot.Index)
                    {
                        continue;
                    }

                    bool canMerge = skillSlot.Skill.Name == slot.Skill.Name;
                    if (canMerge)
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }

        private void ShowHand()
        {
            // No flag is passed, so pairs made of two passive slots are offered as well as pairs
            // with an active slot.
            SkillSlot[] targetSlots = GetSlotsForMerge();
            
            if (targetSlots != null)
            {
                SkillView sourceSkillView = SkillsGridView.GetSkillView(targetSlots[0].Index);
                Transform sourceViewTransform = sourceSkillView == null ? SkillsGridView.GetSkillSlotViewTransform(targetSlots[0].Index) : sourceSkillView.transform;
                SkillView destinationSkillView = SkillsGridView.GetSkillView(targetSlots[1].Index);
                // Both ends fall back to the slot's view when no skill view exists at that index.
                Transform destinationViewTransform = destinationSkillView == null ? SkillsGridView.GetSkillSlotViewTransform(targetSlots[1].Index) : destinationSkillView.transform;
                Hand.ShowSwiping(sourceViewTransform.gameObject, destinationViewTransform.gameObject);
            }
            else
            {
                Interrupt();
            }
        }

        private void SelectedSoldier_SkillMerged(SkillMergeEventArgs e)
        {
            // Logged before Complete, so the analytics call comes before the Done subscribers run.
            AnalyticLogger.LogTutorialCompleted();
            Complete();
        }
    }
}
