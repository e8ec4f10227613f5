using System;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// An item that the player holds for a limited time.
    /// </summary>
    /// <typeparam name="T">The type of the item.</typeparam>
    public class TemporaryItemDTO<T>
    {
        /// <summary>
        /// The item.
        /// </summary>
        public T Item { get; set; }

        /// <summary>
        /// The time left, by the server's clock.
        /// </summary>
        public TimeSpan RemainingTime { get; set; }
    }
}
