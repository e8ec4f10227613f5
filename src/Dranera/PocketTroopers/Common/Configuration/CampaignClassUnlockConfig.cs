using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The soldier classes that reaching a campaign mission unlocks.
    /// </summary>
    public sealed class CampaignClassUnlockConfig
    {
        public string MissionId { get; set; }

        public IList<SoldierClass> Classes { get; set; }
    }
}
