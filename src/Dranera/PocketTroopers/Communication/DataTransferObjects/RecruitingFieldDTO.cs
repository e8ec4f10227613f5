using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The rookies the player can recruit.
    /// </summary>
    public class RecruitingFieldDTO
    {
        /// <summary>
        /// The rookies.
        /// </summary>
        public Rookie[] Rookies { get; set; }

        /// <summary>
        /// The time left until new rookies come.
        /// </summary>
        public QuickTimer Timer { get; set; }
    }
}
