using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A room of the military base.
    /// </summary>
    public class RoomDTO
    {
        /// <summary>
        /// The room.
        /// </summary>
        public RoomName Name { get; set; }

        /// <summary>
        /// The improvements of the room.
        /// </summary>
        public List<RoomImprovementDTO> Improvements { get; set; }
    }
}
