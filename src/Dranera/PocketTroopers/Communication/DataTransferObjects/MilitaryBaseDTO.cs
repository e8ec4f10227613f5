using System.Collections.Generic;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The player's military base.
    /// </summary>
    public class MilitaryBaseDTO
    {
        /// <summary>
        /// The rooms of the base.
        /// </summary>
        public List<RoomDTO> Rooms { get; set; }
    }
}
