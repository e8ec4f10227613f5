using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A room of the military base and its improvements.
    /// </summary>
    public sealed class RoomConfig
    {
        public RoomName Name { get; set; }

        public IList<RoomImprovementConfig> ImprovementsConfig { get; set; }
    }
}
