using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A soldier's wound and the time left to heal it.
    /// </summary>
    public class WoundDTO
    {
        /// <summary>
        /// The wound, None for a healthy soldier.
        /// </summary>
        public WoundName Name { get; set; }

        /// <summary>
        /// The healing time left.
        /// </summary>
        public QuickTimer Timer { get; set; }
    }
}
