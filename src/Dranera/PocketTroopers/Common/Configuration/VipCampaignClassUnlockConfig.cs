using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The soldier classes that a stage of a VIP campaign unlocks.
    /// </summary>
    public sealed class VipCampaignClassUnlockConfig
    {
        public int CampaignIndex { get; set; }

        public string VipCampaignId { get; set; }

        public string StageId { get; set; }

        public IList<SoldierClass> Classes { get; set; }
    }
}
