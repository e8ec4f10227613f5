using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The game configuration that the server sends on login and registration; the client also
    /// ships a copy (Resources/Configuration/GameConfiguration). Version tells the server which
    /// configuration the client holds.
    /// </summary>
    public sealed class ClientConfig
    {
        /// <summary>
        /// The version of this configuration.
        /// </summary>
        public string Version { get; set; }

        public GameConfig GameConfig { get; set; }

        public GenomeConfig GenomeConfig { get; set; }

        public LinksConfig Links { get; set; }

        public BasicPricesConfig BasicPricesConfig { get; set; }

        public ArmyConfig ArmyConfig { get; set; }

        /// <summary>
        /// The soldier levels, ordered by rising level from level 1.
        /// </summary>
        public IList<SoldierLevelConfig> SoldierLevelsConfig { get; set; }

        public IList<SoldierClassConfig> SoldierClassesConfig { get; set; }

        public IList<SkillConfig> SkillsConfig { get; set; }

        public IList<SkillRarityConfig> SkillRaritiesConfig { get; set; }

        public MilitaryBaseConfig MilitaryBaseConfig { get; set; }

        /// <summary>
        /// The trainings, numbered from 1 without gaps.
        /// </summary>
        public IList<TrainingNumberConfig> TrainingNumbersConfig { get; set; }

        public RecruitingFieldConfig RecruitingFieldConfig { get; set; }

        public IList<RankConfig> RanksConfig { get; set; }

        public IList<CampaignConfig> CampaignsConfig { get; set; }

        public BossMissionConfig BossMissionConfig { get; set; }

        public IList<VipCampaignStagePresentationConfig> VipCampaignStagePresentationConfig { get; set; }

        public IList<ChestProviderConfig> ChestProvidersConfig { get; set; }

        /// <summary>
        /// The in-app purchases (gold packs, multipliers and offer packs).
        /// </summary>
        public IList<InAppPurchase> Purchases { get; set; }

        /// <summary>
        /// The cash and skill point products sold for gold.
        /// </summary>
        public IList<ResourceProduct> ResourceProducts { get; set; }

        public ShopProductsPresentationConfig ShopProductsPresentationConfig { get; set; }

        public IList<VipSubscriptionConfig> VipSubscriptionsConfig { get; set; }

        public IList<AdRewardConfig> AdRewardsConfig { get; set; }

        public SocialConfig SocialConfig { get; set; }

        public IList<TutorialPartConfig> TutorialConfig { get; set; }
    }
}
