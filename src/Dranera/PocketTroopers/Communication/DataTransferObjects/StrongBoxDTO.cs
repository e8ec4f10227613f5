using System;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The strong box of the military base.
    /// </summary>
    public class StrongBoxDTO
    {
        /// <summary>
        /// When the strong box was last emptied.
        /// </summary>
        public DateTime LastCollect { get; set; }
    }
}
