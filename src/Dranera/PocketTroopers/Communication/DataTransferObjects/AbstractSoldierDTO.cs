using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The fields that every soldier shares: identity, look, level, parameters and skill slots.
    /// </summary>
    public class AbstractSoldierDTO
    {
        /// <summary>
        /// The soldier id, unique in the army.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The soldier's first and last name.
        /// </summary>
        public FullName FullName { get; set; }

        /// <summary>
        /// The soldier class.
        /// </summary>
        public SoldierClass Class { get; set; }

        /// <summary>
        /// The look of the soldier.
        /// </summary>
        public Genome Genome { get; set; }

        /// <summary>
        /// The soldier level.
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// The accuracy parameter.
        /// </summary>
        public int Accuracy { get; set; }

        /// <summary>
        /// The attack parameter.
        /// </summary>
        public int Attack { get; set; }

        /// <summary>
        /// The defense parameter.
        /// </summary>
        public int Defense { get; set; }

        /// <summary>
        /// The health points parameter.
        /// </summary>
        public int HealthPoints { get; set; }

        /// <summary>
        /// The soldier's skill slots, passive and active.
        /// </summary>
        public List<SkillSlotDTO> SkillSlots { get; set; }
    }
}
