using System.Collections.Generic;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// Asks the server to confirm an in-app purchase.
    /// </summary>
    public class PurchaseRequestDTO
    {
        /// <summary>
        /// The purchase as the store reported it.
        /// </summary>
        public IDictionary<string, string> PurchaseProperties { get; set; }
    }
}
