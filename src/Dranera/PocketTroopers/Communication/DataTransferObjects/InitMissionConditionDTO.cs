using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The soldier classes that a squad must have, or must not have, to start a mission.
    /// </summary>
    public class InitMissionConditionDTO
    {
        /// <summary>
        /// The classes the squad must have.
        /// </summary>
        public List<SoldierClass> RequiredClasses { get; set; }

        /// <summary>
        /// The classes the squad must not have.
        /// </summary>
        public List<SoldierClass> ForbiddenClasses { get; set; }
    }
}
