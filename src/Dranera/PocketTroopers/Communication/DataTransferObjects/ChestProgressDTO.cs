using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The player's chest providers.
    /// </summary>
    public class ChestProgressDTO
    {
        /// <summary>
        /// The chest providers.
        /// </summary>
        [JsonProperty(ItemTypeNameHandling = TypeNameHandling.Auto)]
        public List<ChestProviderDTO> ChestProviders { get; set; }
    }
}
