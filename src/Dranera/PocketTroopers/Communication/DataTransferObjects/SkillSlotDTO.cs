using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A skill slot of a soldier or of the arsenal, with the skill in it.
    /// </summary>
    public class SkillSlotDTO
    {
        /// <summary>
        /// The slot index.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// The state of an active slot; plain slots are Ready.
        /// </summary>
        public SlotState State { get; set; }

        /// <summary>
        /// Whether the slot is an active skill slot.
        /// </summary>
        public bool ForActive { get; set; }

        /// <summary>
        /// The skill in the slot, null for an empty slot.
        /// </summary>
        public SkillData Entity { get; set; }
    }
}
