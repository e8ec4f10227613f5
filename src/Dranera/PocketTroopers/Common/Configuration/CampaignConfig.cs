using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A campaign: its missions in order, and the missions whose reaching unlocks the other modes.
    /// </summary>
    public sealed class CampaignConfig
    {
        public string Id { get; set; }

        public List<string> Missions { get; set; }

        public string UnlockBossMissionId { get; set; }

        public string UnlockFarmMissionId { get; set; }

        public string UnlockLadderMissionId { get; set; }

        public string UnlockRaidMissionId { get; set; }

        public string UnlockVipCampaignMissionId { get; set; }
    }
}
