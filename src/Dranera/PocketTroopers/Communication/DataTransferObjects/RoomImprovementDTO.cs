using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// An improvement of a room and its level.
    /// </summary>
    public class RoomImprovementDTO
    {
        /// <summary>
        /// The improvement.
        /// </summary>
        public RoomImprovementName Name { get; set; }

        /// <summary>
        /// The improvement level.
        /// </summary>
        public int Level { get; set; }
    }
}
