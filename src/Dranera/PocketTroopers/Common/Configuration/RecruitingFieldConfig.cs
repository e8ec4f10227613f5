using System.Collections.Generic;
using System.Linq;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The recruiting field: the price of new rookies and the classes that the campaigns unlock.
    /// </summary>
    public sealed class RecruitingFieldConfig
    {
        /// <summary>
        /// What a new set of rookies costs.
        /// </summary>
        public Money GenerateRookiesCost { get; set; }

        /// <summary>
        /// The classes the recruiting field offers from the start.
        /// </summary>
        public IList<SoldierClass> InitialClasses { get; set; }

        public IList<CampaignClassUnlockConfig> CampaignClassUnlocks { get; set; }

        public IList<VipCampaignClassUnlockConfig> VipCampaignClassUnlocks { get; set; }

        /// <summary>
        /// The classes that reaching the campaign mission unlocks.
        /// </summary>
        public IEnumerable<SoldierClass> FindNewCampaignClasses(string missionId)
        {
            return this.CampaignClassUnlocks
                .Where(item => item.MissionId == missionId)
                .SelectMany(item => item.Classes);
        }

        /// <summary>
        /// The classes that the stage of the VIP campaign with this index unlocks.
        /// </summary>
        public IEnumerable<SoldierClass> FindNewVipCampaignClasses(int campaignIndex, string vipCampaignId, string stageId)
        {
            return this.VipCampaignClassUnlocks
                .Where(item => item.CampaignIndex == campaignIndex && item.VipCampaignId == vipCampaignId && item.StageId == stageId)
                .SelectMany(item => item.Classes);
        }
    }
}
