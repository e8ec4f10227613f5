using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The skills kept in the arsenal.
    /// </summary>
    public class ArsenalDTO
    {
        /// <summary>
        /// The number of free arsenal slots.
        /// </summary>
        public int FreeSlotsCount { get; set; }

        /// <summary>
        /// The slots that hold a skill.
        /// </summary>
        public List<SkillSlotDTO> OccupiedSlots { get; set; }

        /// <summary>
        /// The skills waiting to be collected into the arsenal.
        /// </summary>
        public List<TemporaryItemDTO<SkillData>> TemporarySkills { get; set; }
    }
}
