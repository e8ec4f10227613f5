using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The player's whole state.
    /// </summary>
    public class PlayerDTO
    {
        /// <summary>
        /// The player id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The token that authorizes the player's requests.
        /// </summary>
        public string AuthToken { get; set; }

        /// <summary>
        /// The army name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The number of times the army was renamed.
        /// </summary>
        public int RenamesCount { get; set; }

        /// <summary>
        /// The player's country.
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// The player's test group.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// When the player registered.
        /// </summary>
        public DateTime RegistrationDate { get; set; }

        /// <summary>
        /// The player's money.
        /// </summary>
        public Money Money { get; set; }

        /// <summary>
        /// The player's skill points.
        /// </summary>
        public int SkillPoints { get; set; }

        /// <summary>
        /// The game rating.
        /// </summary>
        public int GameRating { get; set; }

        /// <summary>
        /// The number of attacks made.
        /// </summary>
        public int AttacksCount { get; set; }

        /// <summary>
        /// The number of battles won.
        /// </summary>
        public int BattlesWon { get; set; }

        /// <summary>
        /// The number of in-app purchases made.
        /// </summary>
        public int IAPCount { get; set; }

        /// <summary>
        /// The sum paid for in-app purchases, in US dollars.
        /// </summary>
        public decimal IAPTotalUSD { get; set; }

        /// <summary>
        /// The gold multiplier.
        /// </summary>
        public double GoldMultiplier { get; set; }

        /// <summary>
        /// Whether the player rated the game.
        /// </summary>
        public bool IsRatedUs { get; set; }

        /// <summary>
        /// Whether the player is a tester.
        /// </summary>
        public bool IsTestMode { get; set; }

        /// <summary>
        /// Whether analytics are off for the player.
        /// </summary>
        public bool IsAnalyticsDisabled { get; set; }

        /// <summary>
        /// The tutorial parts completed.
        /// </summary>
        public List<string> TutorialProgress { get; set; }

        /// <summary>
        /// The army.
        /// </summary>
        public ArmyDTO Army { get; set; }

        /// <summary>
        /// The arsenal.
        /// </summary>
        public ArsenalDTO Arsenal { get; set; }

        /// <summary>
        /// The recruiting field.
        /// </summary>
        public RecruitingFieldDTO RecruitingField { get; set; }

        /// <summary>
        /// The military base.
        /// </summary>
        public MilitaryBaseDTO MilitaryBase { get; set; }

        /// <summary>
        /// The strong box.
        /// </summary>
        public StrongBoxDTO StrongBox { get; set; }

        /// <summary>
        /// The battle being prepared, null if none.
        /// </summary>
        public BattlePreparingStateDTO BattlePreparingState { get; set; }

        /// <summary>
        /// The campaign progress.
        /// </summary>
        public CampaignProgressDTO CampaignProgress { get; set; }

        /// <summary>
        /// The farm missions.
        /// </summary>
        public FarmProgressDTO FarmProgress { get; set; }

        /// <summary>
        /// The boss progress.
        /// </summary>
        public BossProgressDTO BossProgress { get; set; }

        /// <summary>
        /// The ladders.
        /// </summary>
        public LadderProgressDTO LadderProgress { get; set; }

        /// <summary>
        /// The VIP campaigns.
        /// </summary>
        public VipCampaignProgressDTO VipCampaignProgress { get; set; }

        /// <summary>
        /// The raids.
        /// </summary>
        public RaidProgressDTO RaidProgress { get; set; }

        /// <summary>
        /// The social network connections.
        /// </summary>
        public SocialConnectionsDTO SocialConnections { get; set; }

        /// <summary>
        /// The VIP subscription, null if none.
        /// </summary>
        public VipSubscriptionDTO VipSubscription { get; set; }

        /// <summary>
        /// The rewards for watching ads.
        /// </summary>
        public AdRewardsDTO AdRewards { get; set; }

        /// <summary>
        /// The inventory.
        /// </summary>
        public InventoryDTO Inventory { get; set; }

        /// <summary>
        /// The chest providers.
        /// </summary>
        public ChestProgressDTO ChestProgress { get; set; }

        /// <summary>
        /// The promoted packs bought.
        /// </summary>
        public PromotedPacksDTO PromotedPacks { get; set; }
    }
}
