/*
 * Represents an active skill slot whose unlock level is read from game configuration by its
 * position among the active slots.
 */
using System;

namespace Dranera.PocketTroopers.Common
{
    public sealed class ActiveSkillSlot : SkillSlot
    {
        public SlotState State { get; set; }
        public int UnlockLevel 
        { 
            get 
            {
                // Index counts every slot, so subtracting the start index gives the zero-based
                // active position; the first active slot maps to 0.
                int localIndex = Index - Constants.SoldierActiveSlotsStartIndex;
                return configProvider.GetActiveSkillSlotUnlockLevel(localIndex);
            }
        }

        public ActiveSkillSlot(int index)
            : base(index)
        {
        }

        public override object Clone()
        {
            var slot = new ActiveSkillSlot(Index);
            if (Skill != null)
            {
                var clonedSkill = (Skill)Skill.Clone();
                slot.SetSkill(clonedSkill);
            }
            return slot;
        }

        private GameConfigProvider configProvider = new GameConfigProvider();
    }
}
