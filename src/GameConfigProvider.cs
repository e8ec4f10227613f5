/*
 * Answers the game's configuration questions (prices, soldier creation, training, base
 * improvements, shop and chest products, VIP offers, ranks, skills and campaign unlocks) by
 * looking values up in the loaded client configuration. Nearly every member reads the ClientConfig
 * afresh from GameContext.GameConfiguration through the private Config property and scans its
 * lists in order, so the first matching entry wins. Skill, soldier and chest rules are handed to
 * helper objects built lazily from that configuration. A few answers also read live player state
 * from GameContext.Game.Player, and app-level settings come from
 * ConfigurationManager<AppConfiguration>. Missing entries throw in some lookups and fall back to a
 * default in others, so each caller must expect the behaviour of the member it uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Common.Utils;
using Dranera.Unity.Common.Core;
using UnityEngine;
using Dranera.PocketTroopers;

// ReSharper disable InconsistentNaming
public sealed class GameConfigProvider : IChestConfigurationBase, ISoldierConfigurationBase, IChestConfiguration, IMilitaryBaseConfiguration, IShopConfiguration, ISoldierConfiguration, ITrainingConfiguration
{
    /// <summary>
    /// Describe mission id map to campaign cutscene
    /// </summary>
    private static readonly Dictionary<string, string> CampaignCutscenesConfig = new Dictionary<string, string>()
    {
        {"CampaignMission_Campaign1A_Mission3_5", "CutsceneCommandoReturn"},
        {"CampaignMission_Campaign1A_Mission5_9", "CutsceneSpyResque"},
        {"CampaignMission_Campaign1A_Mission7_13", "CutsceneHypnosysPt1"},
        {"CampaignMission_Campaign1A_Mission12_23", "CutsceneFinal"},
    };

    #region IShopConfiguration

    public string StoreLink
    {
        get {
            // Read from the app configuration's credentials rather than from the ClientConfig that
            // backs most other members.
            return ConfigurationManager<AppConfiguration>.Configuration.Credentials.StoreLink;
        }
    }

    #endregion

    public AttackSkillConfig AttackSkillConfig
    {
        get
        {
            // Comes from the nested GameConfig section, reached through the private GameConfig
            // property, unlike the sibling properties that read ClientConfig directly.
            return GameConfig.AttackSkillConfig;
        }
    }

    public GenomeConfig GenomeConfig
    {
        get
        {
            return Config.GenomeConfig;
        }
    }

    public LinksConfig LinksConfig
    {
        get { return Config.Links; }
    }

    public BasicPricesConfig BasicPricesConfig
    {
        get { return Config.BasicPricesConfig; }
    }

    public RecruitingFieldConfig RecruitingFieldConfig
    {
        get { return Config.RecruitingFieldConfig; }
    }

    public IEnumerable<CampaignConfig> CampaignsConfig
    {
        get { return Config.CampaignsConfig; }
    }

    #region IMilitaryBaseConfiguration

    public int MaxSoldierLevel
    {
        // The maximum level equals the number of level entries, so a config with 30
        // SoldierLevelsConfig entries gives a maximum level of 30.
        get { return Config.SoldierLevelsConfig.Count; }
    }

    #endregion

    #region ISoldierConfiguration

    public int NewSkillPrice
    {
        get { return SoldierConfigurationBase.NewSkillPrice; }
    }

    public SoldierRecruitmentData GetSoldierCreationData(Rookie rookie, int armySize)
    {
        // The price depends on the current army size as well as the rookie, so the same rookie can
        // cost differently as the army grows.
        Money soldierPrice = BasicPricesConfig.GetSoldierPrice(rookie, armySize);
        SoldierProfile soldierProfile = rookie.InitialProfile;

        // Skill slots are built before the soldier data because CreateRookieSoldierData stores
        // this list directly in the new soldier.
        List<SkillSlot> skillSlots = CreateRookieSkillSlots(soldierProfile);

        AbstractSoldierData soldierData = CreateRookieSoldierData(rookie, soldierProfile, skillSlots);
        // The veteran flag and the count of free training resets are passed through from the
        // rookie's initial profile unchanged.
        return new SoldierRecruitmentData(soldierData, soldierPrice, rookie.IsVeteran, rookie.InitialProfile.InitialStats.FreeTrainingResetsCount);
    }

    public int GetActiveSkillSlotUnlockLevel(int slotIndex)
    {
        IList<SoldierLevelConfig> soldierLevelsConfig = Config.SoldierLevelsConfig;

        // Slot indices are zero-based while ActiveSkillsLimit counts slots, so slot 1 needs a
        // level that allows at least 2 active skills.
        int activeSkillsCount = slotIndex + 1;
        // Levels are checked in list order and the first one whose limit covers the slot wins;
        // with limits 1, 1, 2 on levels 1, 2, 3, slot index 1 unlocks at level 3.
        foreach (var soldierLevelConfig in soldierLevelsConfig) {
            if (activeSkillsCount <= soldierLevelConfig.ActiveSkillsLimit) {
                return soldierLevelConfig.Level;
            }
        }

        // Reached when no level allows enough active skills, i.e. the slot index is beyond what
        // any level supports.
        throw new InvalidOperationException(string.Format("Slot index {0} greater than total count of supported slots.", slotIndex));
    }

    public int GetMaxHealth(int healthPoints)
    {
        return SoldierConfigurationBase.GetMaxHealth(healthPoints);
    }

    public int GetLevel(int experience)
    {
        return SoldierConfigurationBase.GetLevel(experience);
    }

    public int GetExperience(int level)
    {
        return SoldierConfigurationBase.GetExperience(level);
    }

    public bool CanAssignSkill(SoldierClass soldierClass, int soldierLevel, SkillName skillName)
    {
        return SoldierConfigurationBase.CanAssignSkill(soldierClass, soldierLevel, skillName);
    }

    #endregion

    #region IMilitaryBaseConfiguration

    public int GetImprovementMaxLevel(RoomImprovementName improvementName)
    {
        // Looks up the improvement by name across every room; an unknown name throws inside
        // GetRoomImprovementConfig.
        RoomImprovementConfig roomImprovementConfig = GetRoomImprovementConfig(improvementName);
        if (roomImprovementConfig != null)
        {
            return roomImprovementConfig.MaxLevel;
        }

        return 0;
    }

    public int GetImprovementInitialLevel(RoomImprovementName improvementName)
    {
        RoomImprovementConfig roomImprovementConfig = GetRoomImprovementConfig(improvementName);
        if (roomImprovementConfig != null)
        {
            return roomImprovementConfig.InitialLevel;
        }

        return 0;
    }

    public IEnumerable<RoomImprovementConfig> GetRoomImprovementConfigs(RoomName roomName)
    {
        // Copies the room's improvements into a new list, so callers can change the result without
        // touching the configuration.
        var result = new List<RoomImprovementConfig>();

        // The room comes from MilitaryBaseConfig; the loop below reads its ImprovementsConfig
        // directly.
        RoomConfig room = MilitaryBaseConfig.GetRoomConfig(roomName);
        foreach (var roomImprovementConfig in room.ImprovementsConfig)
        {
            result.Add(roomImprovementConfig);
        }

        return result;
    }

    public RoomImprovementConfig GetRoomImprovementConfig(RoomImprovementName improvementName)
    {
        // Rooms are searched in order and within each room its improvements in order, so if a name
        // appeared twice the first room's entry would be returned.
        foreach (var roomConfig in MilitaryBaseConfig.Rooms)
        {
            foreach (var roomImprovementConfig in roomConfig.ImprovementsConfig)
            {
                if (roomImprovementConfig.Name == improvementName)
                {
                    return roomImprovementConfig;
                }
            }
        }

        // An improvement name missing from every room is treated as a caller error, not answered
        // with a default.
        throw new ArgumentException(string.Format("There is no configuration for the room improvement with name {0}", improvementName));
    }

    public ImprovementUpgadeRequirement GetUpgradeToLevelRequirement(RoomImprovementName improvementName, int improvementLevel)
    {
        RoomImprovementConfig roomImprovementConfig = GetRoomImprovementConfig(improvementName);

        // The valid range is inclusive at both ends: with MaxLevel 5, levels 0 through 5 are
        // checked and level 6 or -1 gives no requirement.
        bool isValidImprovementLevel = (improvementLevel >= 0) && (improvementLevel <= roomImprovementConfig.MaxLevel);

        // Out-of-range levels skip the configuration query and leave the name null, which leads to
        // the no-requirement result below.
        RoomImprovementName? roomImprovementName = isValidImprovementLevel ? roomImprovementConfig.GetImprovementRequiredForUpgrade(improvementLevel) : null;
        if (roomImprovementName.HasValue)
        {
            // The required level is read only when another improvement is actually required,
            // pairing that improvement with the level it must reach.
            int improvementLevelRequiredForUpgrade = roomImprovementConfig.GetImprovementLevelRequiredForUpgrade(improvementLevel);
            return new SingleImprovementUpgradeRequirement(roomImprovementName.Value, improvementLevelRequiredForUpgrade);
        }

        // Returned both when the level is out of range and when the configuration names no
        // prerequisite for that level.
        return new NoneImprovementUpgradeRequirement();
    }

    public Money GetImprovementUpgradeCost(RoomImprovementName improvementName, int level)
    {
        var roomImprovementConfig = GetRoomImprovementConfig(improvementName);
        // The cost per level comes from the improvement's own configuration; an unknown
        // improvement name throws in the lookup above.
        return roomImprovementConfig.GetUpgradeCost(level);
    }

    public double GetImprovementParameter(RoomImprovementName improvementName, RoomImprovementParameterName roomImprovementParameterName, int level)
    {
        RoomImprovementConfig roomImprovementConfig = GetRoomImprovementConfig(improvementName);
        // The value is chosen by both level and parameter name, so one improvement can expose
        // several parameters that change with level.
        return roomImprovementConfig.GetParameter(level, roomImprovementParameterName);
    }

    public bool GetImprovementVisibleState(RoomImprovementName improvementName)
    {
        RoomImprovementConfig roomImprovementConfig = GetRoomImprovementConfig(improvementName);
        return roomImprovementConfig.IsVisible;
    }

    #endregion

    #region ITrainingConfiguration

    public Price GetTrainingPrice(int trainingNumber)
    {
        // Training entries are matched by their Number field, not by list position, and the first
        // matching entry is used.
        foreach (var currentTrainingConfig in TrainingNumbersConfig)
        {
            if (currentTrainingConfig.Number == trainingNumber)
            {
                // The configured PriceVirtual goes into the second Money argument with zero in the
                // first, while the reset price below fills the first argument instead.
                return Price.FromMoney(new Money(0, currentTrainingConfig.PriceVirtual));
            }
        }

        // The same lookup and error message are repeated by the duration and training-point
        // getters below, so all three fail alike for an unknown number.
        throw new InvalidOperationException(string.Format("Can't find training config for the training with number {0}.", trainingNumber));
    }

    public TimeSpan GetTrainingTimeBase(int trainingNumber)
    {
        foreach (var currentTrainingConfig in TrainingNumbersConfig)
        {
            if (currentTrainingConfig.Number == trainingNumber)
            {
                return currentTrainingConfig.Duration;
            }
        }

        throw new InvalidOperationException(string.Format("Can't find training config for the training with number {0}.", trainingNumber));
    }

    public int GetTrainingPointAvailable(int trainingNumber)
    {
        foreach (var currentTrainingConfig in TrainingNumbersConfig)
        {
            if (currentTrainingConfig.Number == trainingNumber)
            {
                return currentTrainingConfig.TrainingPoints;
            }
        }

        throw new InvalidOperationException(string.Format("Can't find training config for the training with number {0}.", trainingNumber));
    }

    public int GetMaxTrainingLevel()
    {
        // The maximum level is the entry count, so a config with 10 training entries gives a
        // maximum training level of 10.
        return TrainingNumbersConfig.Count;
    }

    public Price GetTrainingResetPrice(int trainingNumer)
    {
        // LINQ First throws InvalidOperationException when no entry has this number, matching the
        // failure of the other training lookups.
        TrainingNumberConfig currentTrainingConfig = TrainingNumbersConfig.First(
            item => item.Number == trainingNumer);

        // The reset price puts ResetPriceReal in the first Money argument and zero in the second,
        // the reverse placement of GetTrainingPrice.
        return Price.FromMoney(new Money(currentTrainingConfig.ResetPriceReal, 0));
    }

    #endregion

    public Money GetResourcePrice(PlayerResourceType resourceType, int amount, int dayIncomeCash)
    {
        // Only cash and skill points can be bought here; both prices go into the first Money
        // argument with zero in the second.
        switch(resourceType)
        {
        case PlayerResourceType.Cash:
            // Cash is priced against the player's daily cash income passed in by the caller, while
            // the skill-point price depends on the amount alone.
            return new Money(BasicPricesConfig.GetCashPriceInGold(amount, dayIncomeCash), 0);
        case PlayerResourceType.SkillPoints:
            return new Money(BasicPricesConfig.GetSkillPointsPriceInGold(amount), 0);
        default:
            // Any other resource type is rejected rather than priced at zero.
            throw new ArgumentException(string.Format("The resource type {0} is not supported.", resourceType));
        }
    }



    #region IChestConfiguration
    #region IChestConfigurationBase

    public bool IsPurchaseExists(string purchaseId)
    {
        // Product ids are compared with ordinal, case-sensitive equality, unlike
        // GetResourceProduct below.
        return Config.Purchases.Any(purchase => purchase.ProductId == purchaseId);
    }

    public ResourceProduct GetResourceProduct(string productId)
    {
        // Ids match case-insensitively under the invariant culture; no match yields null rather
        // than an exception.
        return Config.ResourceProducts.FirstOrDefault(item => item.Id.Equals(productId, StringComparison.InvariantCultureIgnoreCase));
    }

    public int GetProductResourceAmount(ResourceProduct resourceProduct)
    {
        // The day income is taken from the player's strong box and rounded, so product contents
        // that scale with income reflect the current player.
        int dayIncome = GetDayIncome();
        var contentProvider = new DefaultResourceProductContentProvider(BasicPricesConfig, dayIncome);

        // The content type depends on the resource: Money for cash and a boxed int for skill
        // points, which the switch below unpacks.
        object value = resourceProduct.GetContent(contentProvider);
        switch (resourceProduct.ResourceType)
        {
            case ResourceType.Cash:
                // Only the Virtual part of the Money content is reported as the cash amount.
                return ((Money)value).Virtual;

            case ResourceType.SkillPoints:
                return (int)value;

            default:
                // Unsupported resource types are logged and counted as zero instead of throwing,
                // so a caller sees an empty product.
                Logger.LogError(string.Format("The resource type {0} is not supported.", resourceProduct.ResourceType));
                return 0;
        }
    }

    public int GetGoldInCash(int goldAmount)
    {
        // Converts gold to cash using the player's current rounded day income, so the rate changes
        // as income changes.
        return BasicPricesConfig.GetGoldPriceInCash(goldAmount, GetDayIncome());
    }

    public IList<ResourceProduct> GetShopResourceProducts()
    {
        // Returns the configuration's own list, not a copy; the filtered overload below builds a
        // new list.
        return Config.ResourceProducts;
    }

    /// <summary>
    /// Gets the shop resource products.
    /// </summary>
    /// <param name="match">The predicate that defines the conditions of the products to search for.</param>
    /// <returns>List of found currency products.</returns>
    public List<ResourceProduct> GetShopResourceProducts(Predicate<ResourceProduct> match)
    {
        var sourceList = GetShopResourceProducts();
        // Capacity is preset to the full source size, the most the filter can keep; matches stay
        // in configuration order.
        var resultList = new List<ResourceProduct>(sourceList.Count);

        foreach (var resourceProduct in sourceList)
        {
            if (match(resourceProduct))
            {
                resultList.Add(resourceProduct);
            }
        }

        return resultList;
    }

    public InAppPurchase GetPurchase(string purchaseId)
    {
        // Purchases are scanned in configuration order with case-sensitive comparison, and the
        // first matching product id is returned.
        foreach (var currentPurchase in Config.Purchases)
        {
            if (currentPurchase.ProductId == purchaseId)
            {
                return currentPurchase;
            }
        }

        // Unlike GetResourceProduct, a missing purchase throws instead of returning null.
        throw new InvalidOperationException(string.Format("There is no purchase with id {0} in configuration", purchaseId));
    }

    public string[] GetPurchasesIds()
    {
        IList<InAppPurchase> configPurchases = Config.Purchases;
        int purchasesCount = configPurchases.Count;
        string[] plainPurchases = new string[purchasesCount];
        // The ids array keeps the configuration order, so position i holds the product id of the
        // i-th purchase.
        for (int index = 0; index < purchasesCount; ++index)
        {
            plainPurchases[index] = configPurchases[index].ProductId;
        }

        return plainPurchases;
    }

    public List<InAppPurchase> GetPurchases(Predicate<InAppPurchase> match = null)
    {
        // A null predicate means no filter, in which case a copy of every configured purchase is
        // returned below.
        if (match != null)
        {
            var configPurchases = Config.Purchases;
            var result = new List<InAppPurchase>(configPurchases.Count);
            foreach (var purchase in Config.Purchases)
            {
                if (match(purchase))
                {
                    // Matching purchases are added in configuration order into a list presized to
                    // the full purchase count.
                    result.Add(purchase);                    
                }
            }

            return result;
        }
        return new List<InAppPurchase>(Config.Purchases);
    }

    public int GetChestCount(string chestProviderId)
    {
        // Chest rules are answered by the lazily created ChestConfiguration helper, which is built
        // once from the ClientConfig current at first use.
        return ChestConfiguration.GetChestCount(chestProviderId);
    }

    public PlayerResource GetPaidChestPrice(string chestProviderId)
    {
        return ChestConfiguration.GetPaidChestPrice(chestProviderId);
    }

    public double GetChestDiscount(string chestProviderId)
    {
        // The discount is taken from shop presentation data, not from ChestConfiguration, and
        // matched on provider id.
        var chestProvider = Config.ShopProductsPresentationConfig.ChestProvidersPresentationConfig
            .FirstOrDefault(entity => entity.ProviderId == chestProviderId);

        // A provider without presentation data has no discount and yields 0.
        return chestProvider == null ? 0 : chestProvider.DiscountValuePercent;
    }

    public TimeSpan GetLimitedPaidChestAvailabilityInterval(string chestProviderId)
    {
        return ChestConfiguration.GetLimitedPaidChestAvailabilityInterval(chestProviderId);
    }

    public TimeSpan GetLimitedFreeChestPaidTimeout(string chestProviderId)
    {
        return ChestConfiguration.GetLimitedFreeChestPaidTimeout(chestProviderId);
    }

    public int GetDailyLimitForFreeChest(string chestProviderId)
    {
        return ChestConfiguration.GetDailyLimitForFreeChest(chestProviderId);
    }

    public ChestQuality GetChestQuality(string id)
    {
        return ChestConfiguration.GetChestQuality(id);
    }

    #endregion
    #endregion

    #region VIP subscriptions
    public IList<VipSubscriptionConfig> GetVipSubscriptionConfigs()
    {
        // Returns the configuration's list itself; the per-id getters below all go through
        // GetVipSubscriptionConfigById.
        return Config.VipSubscriptionsConfig;
    }

    public VipSubscriptionConfig GetVipSubscriptionConfigById(string subscriptionId)
    {
        // LINQ First throws InvalidOperationException for an unknown subscription id, so every
        // per-id getter below throws in that case too.
        return Config.VipSubscriptionsConfig.First(c => c.Id == subscriptionId);
    }

    public Money GetVipSubscriptionRegularPrice(string subscriptionId)
    {
        return GetVipSubscriptionConfigById(subscriptionId).RegularPrice;
    }

    public Money GetVipSubscriptionDiscountPrice(string subscriptionId)
    {
        return GetVipSubscriptionConfigById(subscriptionId).DiscountPrice;
    }

    public TimeSpan GetVipSudscriptionDuration(string subscriptionId)
    {
        return GetVipSubscriptionConfigById(subscriptionId).Duration;
    }

    public float GetVipSubscriptionDiscountValue(string subscriptionId)
    {
        // The configured percentage is narrowed to float for callers.
        return (float)GetVipSubscriptionConfigById(subscriptionId).DiscountValuePercent;
    }

    public int GetVipSubscriptionGymExtraCapacity(string subscriptionId)
    {
        return GetVipSubscriptionConfigById(subscriptionId).GymExtraCapacity;
    }
    #endregion

    #region SoldierClass configuration

    public SoldierClassConfig GetSoldierClassConfig(SoldierClass soldierClass)
    {
        // Classes are matched on the SoldierClass field and the first entry wins.
        SoldierClassConfig soldierClassConfig = Config.SoldierClassesConfig.FirstOrDefault(sc => sc.SoldierClass == soldierClass);
        if (soldierClassConfig == null)
        {
            throw new ArgumentException(string.Format("Cannot find soldier configuration for soldier class {0}", soldierClass));
        }

        return soldierClassConfig;
    }

    #endregion

    #region Ranks

    public PlayerRank GetPlayerRank(int gameRating)
    {
        // Picks the rank with the highest threshold not above the rating: with thresholds 0, 100
        // and 250, a rating of 180 gives the rank whose threshold is 100.
        var rankConfig = Config.RanksConfig.Where(item => item.GameRating <= gameRating).OrderByDescending(item => item.GameRating).FirstOrDefault();
        // A rating below every configured threshold falls back to Recruit.
        return rankConfig == null ? PlayerRank.Recruit : rankConfig.Rank;
    }

    public RankData GetPlayerRankData(PlayerRank playerRank)
    {
        var current = GetRankConfig(playerRank);
        // The following rank's config is looked up before the last-rank check below, and a rank
        // with no config makes GetRankConfig throw.
        var next = GetRankConfig(playerRank.Next());

        var data = new RankData
        {
            Rank = current.Rank,
            GameRatingMin = current.GameRating,
            GameRatingMax = playerRank.IsLast() ? current.GameRating : next.GameRating - 1, // Last rank might be reached taking as much game rating as possible
            MoneyRewardWin = current.MoneyRewardBase
        };

        return data;
    }
    #endregion

    #region Skills

    public string GetSkillBackgroundSpriteName(SkillName skillName)
    {
        // The sprite is chosen from the skill's rarity, so skills not listed in any rarity group
        // get the Green sprite.
        SkillRarity skillRarity = GetSkillRarity(skillName);
        return GetSkillBackgroundSpriteName(skillRarity);
    }

    public string GetSkillBackgroundSpriteName(SkillRarity skillRarity)
    {
        switch (skillRarity)
        {
            case SkillRarity.Orange:
                return "Orange";

            case SkillRarity.Green:
                return "Green";

            // Violet rarity uses the sprite named "Purple"; the other rarities use sprites named
            // after themselves.
            case SkillRarity.Violet:
                return "Purple";

            case SkillRarity.Scarlet:
                return "Scarlet";

            case SkillRarity.Yellow:
                return "Yellow";

            // Any rarity not listed above falls back to the Green sprite.
            default:
                return "Green";
        }
    }

    public SkillRarity GetSkillRarity(SkillName skillName)
    {
        // The first rarity group whose skill list contains the skill decides its rarity.
        SkillRarityConfig skillRarityConfig = Config.SkillRaritiesConfig.FirstOrDefault(item => item.Skills.Contains(skillName));
        if (skillRarityConfig != null)
        {
            return skillRarityConfig.Rarity;
        }

        // Skills listed in no rarity group are treated as Green.
        return SkillRarity.Green;
    }

    public Color GetSkillColor(SkillName skillName)
    {
        SkillRarity skillRarity = GetSkillRarity(skillName);
        // Maps rarity to the light variant of the matching skill colour constant, with Violet
        // using the purple constant.
        switch (skillRarity)
        {
            case SkillRarity.Orange:
                return Constants.Colors.SKILL_ORANGE_LIGHT;

            case SkillRarity.Green:
                return Constants.Colors.SKILL_GREEN_LIGHT;

            case SkillRarity.Violet:
                return Constants.Colors.SKILL_PURPLE_LIGHT;

            case SkillRarity.Scarlet:
                return Constants.Colors.SKILL_SCARLET_LIGHT;

            case SkillRarity.Yellow:
                return Constants.Colors.SKILL_YELLOW_LIGHT;

            // Unlisted rarities get the green colour, the same fallback the sprite name uses.
            default:
                return Constants.Colors.SKILL_GREEN_LIGHT;
        }
    }

    public string GetSkillBackgroundColorCode(SkillName skillName)
    {
        SkillRarity skillRarity = GetSkillRarity(skillName);
        return GetSkillBackgroundColorCode(skillRarity);
    }

    /// <summary>
    /// Returns a bracketed colour-code string for the rarity, in the same rarity-to-colour pattern
    /// as GetSkillColor.
    /// </summary>
    public string GetSkillBackgroundColorCode(SkillRarity skillRarity)
    {
        switch (skillRarity)
        {
            case SkillRarity.Orange:
                return "[ffbc00]";

            case SkillRarity.Green:
                return "[00b40d]";

            case SkillRarity.Violet:
                return "[BC6ACD]";

            case SkillRarity.Scarlet:
                return "[950031]";

            case SkillRarity.Yellow:
                return "[fff64a]";

            // Unlisted rarities get a separate default code instead of the green one used by the
            // sprite and colour fallbacks.
            default:
                return "[ffffff]";
        }
    }

    public SkillConfig GetSkillConfig(SkillName skillName)
    {
        SkillConfig skillConfig = null;

        // Skills are matched in configuration order and the scan stops at the first match.
        foreach (var skillCfg in Config.SkillsConfig)
        {
            if (skillCfg.Skill == skillName)
            {
                skillConfig = skillCfg;
                break;
            }
        }

        if (skillConfig == null)
        {
            // A skill missing from the configuration is a hard error; CreateRookieSkillSlots
            // relies on this for every initial skill.
            throw new ArgumentException(string.Format("There is no skill of type {0} in the configuration!", skillName));
        }

        return skillConfig;
    }

    #endregion

    #region Tutorial

    public IList<string> GetTutorialParts()
    {
        IList<TutorialPartConfig> tutorialParts = Config.TutorialConfig;
        var plainTutorialParts = new List<string>(tutorialParts.Count);
        // Only part names are kept, in configuration order.
        foreach (var part in tutorialParts)
        {
            plainTutorialParts.Add(part.Name);
        }

        return plainTutorialParts;
    }

    public List<TutorialPartConfig> GetTutorialConfig()
    {
        // Returns a copy, so callers can reorder or change the list without affecting the
        // configuration.
        return new List<TutorialPartConfig>(Config.TutorialConfig);
    }

    #endregion

    public Price GetTimerPriceToComplete(TimeSpan timeRemaining)
    {
        // The gold cost to finish at once is derived from the remaining time by BasicPricesConfig.
        int goldGested = BasicPricesConfig.GetTimePriceInGold(timeRemaining);

        return new Price(PriceType.Gold, goldGested);
    }

    #region Campaign Cutscene

    public string GetCampaignCutsceneId(string missionId)
    {
        string id = null;
        // An unmapped or null mission id leaves id null, meaning the mission has no cutscene.
        if (CampaignCutscenesConfig != null && missionId != null)
            CampaignCutscenesConfig.TryGetValue(missionId, out id);

        return id;
    }

    #endregion

    #region Skills

    public int GetMasterRepairCost(Skill skill)
    {
        // Repair and upgrade prices depend on the skill's name and weight; the sell price below
        // uses weight and broken state instead of name.
        return SkillConfigurationBase.GetSkillRepairPrice(skill.Name, skill.Weight);
    }

    public int GetSkillUpgradePrice(Skill skill)
    {
        return SkillConfigurationBase.GetSkillUpgradePrice(skill.Name, skill.Weight);
    }

    public int GetSkillSellPrice(Skill skill)
    {
        return SkillConfigurationBase.GetSkillSellPrice(skill.Weight, skill.IsBroken);
    }

    public int GetSkillLevel(SkillName name, int weight)
    {
        // Skill level is derived from the accumulated weight for that skill; GetSkillValue
        // converts a level back to a value.
        return SkillConfigurationBase.GetLevel(name, weight);
    }

    public bool IsMaxSkillLevel(SkillName name, int level)
    {
        return SkillConfigurationBase.IsMaxLevel(name, level);
    }

    /// <summary>
    /// Delegates to the skill helper, passing the skill's current value.
    /// </summary>
    public int GetSkillValueRequiredForNextLevel(SkillName skillName, int skillValue)
    {
        return SkillConfigurationBase.GetValueRequiredForNextLevel(skillName, skillValue);
    }

    public int GetMaxSkillValue(SkillName name)
    {
        return SkillConfigurationBase.GetMaxValue(name);
    }

    public int GetSkillValue(SkillName name, int level)
    {
        return SkillConfigurationBase.GetValue(name, level);
    }
    #endregion

    #region Arsenal

    public int GetArsenalExtraSlotsCount()
    {
        // Both arsenal values come from the army section of the client configuration.
        return Config.ArmyConfig.ArsenalExtraSlotsCount;
    }

    public Money GetArsenalExtraSlotsPrice()
    {
        return Config.ArmyConfig.ArsenalExtraSlotsPrice;
    }

    #endregion

    #region Region: Social networks and analytics
    /// <summary>
    /// This method checks is selected social network visible to player or not.
    /// </summary>
    /// <param name="socialNetworkName">Social network type</param>
    /// <param name="countryCode">2-digit ISO country code</param>
    /// <returns>True - network visible to player. False - network unvisible.</returns>
    public bool IsSocialNetworkAvailable(SocialNetworkName socialNetworkName, string countryCode, string operationSystemInfo)
    {
        // The two named cases below depend only on the running platform; all other networks are
        // resolved from app configuration and the country code.
        switch (socialNetworkName)
        {
            case SocialNetworkName.FB:
                // Reported available only in the editor or on Android; country and OS information
                // are ignored for this case.
                return Application.isEditor || Application.platform == RuntimePlatform.Android;
            case SocialNetworkName.LM:
                // Reported available only on the iPhone player, and false when the OS info string
                // contains "OS 9.0".
                return (Application.platform == RuntimePlatform.IPhonePlayer && !operationSystemInfo.Contains("OS 9.0"));
            default:
                var config = ConfigurationManager<AppConfiguration>.Configuration.SocialNetworksConfiguration;
                // Networks in the default list are available in every country.
                if (config.DefaultNetworks.Contains(socialNetworkName))
                {
                    return true;
                }

                AdditionalNetworks additionalNetwork = config.AdditionalNetworks.FirstOrDefault(item => item.SocialNetworkName == socialNetworkName);
                if (additionalNetwork != null)
                {
                    // Additional networks are available only in the countries listed for them.
                    return additionalNetwork.Countries.Contains(countryCode);
                }
                // A network in neither list is treated as a configuration error rather than as
                // unavailable.
                throw new InvalidOperationException(string.Format("Can't find social network {0} in configuration.", socialNetworkName));
        }
    }

    /// <summary>
    /// This method determines availability of localytics analytics system for a country.
    /// </summary>
    /// <param name="countryCode">2-dight ISO country code</param>
    /// <returns>True - localytics is available. False - not available.</returns>
    public bool IsLocalyticsAvailableForCountry(string countryCode)
    {
        AnalyticSystemsConfiguration analyticsConfig = ConfigurationManager<AppConfiguration>.Configuration.AnalyticSystemsConfiguration;
        // Availability is a plain membership test of the country code in the configured white
        // list.
        return analyticsConfig.LocalyticsCountriesWhiteList.Contains(countryCode);
    }

    #endregion

    public Money GetPlayerRenamePrice(int renameNumber)
    {
        // The price depends on how many renames came before, as computed by BasicPricesConfig.
        return BasicPricesConfig.GetPlayerRenamePrice(renameNumber);
    }

    #region VIP Campaign

    public VipCampaignStageRewardType GetVipCampaignRewardType(string vipCampaignId, string vipCampaignStageId)
    {
        // A stage is matched on both campaign id and stage id, since stage ids are looked up
        // within their campaign.
        var vipCampaignStage = Config.VipCampaignStagePresentationConfig.FirstOrDefault(item => item.VipCampaignId == vipCampaignId && item.StageId == vipCampaignStageId);
        if (vipCampaignStage == null)
        {
            Logger.LogError(string.Format("Can't find stage with ID:{0} from campaign with ID:{1}", vipCampaignStageId, vipCampaignId));
            // A missing stage is logged and defaults to the Bonus reward type instead of throwing.
            return VipCampaignStageRewardType.Bonus;
        }

        return vipCampaignStage.RewardType;
    }

    /// <summary>
    /// This method check number of completed campaign missions. If current amout equal some value defined in configuration, this method check unlock class to vip campaigns.
    /// </summary>
    /// <returns> True - unlocking class VIPCAMPAIGN </returns>
    public bool IsVipCampaignUnlockChe(string vipCampaignId,string vipCampaignStageId,int count)
    {   
        // Asks the recruiting config which classes the given stage unlocks at this count; the
        // result is true only when CHE is among them.
        IEnumerable<SoldierClass> vipCampaignClasses = Config.RecruitingFieldConfig.FindNewVipCampaignClasses(count,vipCampaignId,vipCampaignStageId);
        bool isContainChe = vipCampaignClasses.Any(item => item == SoldierClass.CHE);

        return isContainChe;
    }
    #endregion

    #region Show animation for unlocked modes
    public bool IsMissionTypeUnlocked(MissionType missionType)
    {
        // Uses the live player campaign, so the answer changes as the player advances.
        Campaign campaign = GameContext.Game.Player.Campaign;
        // Only missions before the current one are checked: with CurrentMissionIndex 3, missions
        // 0, 1 and 2 are asked whether their following mission unlocks the type.
        for (int i = 0; i < campaign.CurrentMissionIndex; i++)
        {
            var missionSummary = campaign.GetMission(i);
            var missionTypes = GetNewAvailableMissionTypes(missionSummary.Id);
            if (missionTypes.Contains(missionType))
            {
                return true;
            }
        }

        return false;
    }

    public List<MissionType> GetNewAvailableMissionTypes(string missionId)
    {
        List<MissionType> missionTypes = new List<MissionType>();

        if (string.IsNullOrEmpty(missionId) == false)
        {
            // The mission type is derived from the id; only campaign missions can unlock new
            // mission types, so other ids give an empty list.
            MissionType missionType = missionId.GetMissionTypeById();

            if (missionType == MissionType.Campaign)
            {
                var campaignConfigs = CampaignsConfig.ToArray();
                Campaign campaign = GameContext.Game.Player.Campaign;

                // Only the first campaign configuration is used for the mission order and the
                // unlock ids compared below.
                IList<string> campaignMissions = campaignConfigs.ToArray()[0].Missions;
                var index = campaignMissions.IndexOf(missionId);

                // The last mission has no following mission, so it unlocks nothing and the list
                // stays empty.
                if (index + 1 < campaignMissions.Count)
                {
                    // The following mission's id is taken from the player's campaign, and each
                    // unlock id is compared against it.
                    var nextMissionId = campaign.GetMission(index + 1).Id;

                    // The checks are independent, so one mission can unlock several types at once.
                    if (campaignConfigs[0].UnlockBossMissionId == nextMissionId)
                    {
                        missionTypes.Add(MissionType.Boss);
                    }

                    if (campaignConfigs[0].UnlockFarmMissionId == nextMissionId)
                    {
                        missionTypes.Add(MissionType.Farm);
                    }

                    if (campaignConfigs[0].UnlockLadderMissionId == nextMissionId)
                    {
                        missionTypes.Add(MissionType.Ladder);
                    }

                    if (campaignConfigs[0].UnlockVipCampaignMissionId == nextMissionId)
                    {
                        missionTypes.Add(MissionType.VipCampaign);
                    }

                    if (campaignConfigs[0].UnlockRaidMissionId == nextMissionId)
                    {
                        // The raid unlock id maps to the Pvp mission type.
                        missionTypes.Add(MissionType.Pvp);
                    }
                }
            }
        }

        return missionTypes;
    }

    public List<SoldierClass> GetNewAvailableSoldierClasses(string missionId)
    {
        List<SoldierClass> soldierClasses = new List<SoldierClass>();

        if (string.IsNullOrEmpty(missionId) == false) 
        {
            MissionType missionType = missionId.GetMissionTypeById();

            switch (missionType)
            {
                // For campaign missions, the new classes are those the recruiting config ties to
                // the following mission; the final mission adds none.
                case MissionType.Campaign: 
                {
                    Campaign campaign = GameContext.Game.Player.Campaign;

                    IList<string> campaignMissions = CampaignsConfig.ToArray()[0].Missions;
                    var index = campaignMissions.IndexOf(missionId);

                    if (index + 1 < campaignMissions.Count)
                    {
                        soldierClasses.AddRange(RecruitingFieldConfig.FindNewCampaignClasses(campaign.GetMission(index + 1).Id).ToList());
                    }

                    break;
                }

                case MissionType.VipCampaign:
                {
                    VipCampaignChain vipCampaignChain = GameContext.Game.Player.VipCampaignChain;

                    // For VIP campaign missions the answer comes from the player's current VIP
                    // chain, not from the passed id, and is empty once the current stage is
                    // completed.
                    if (vipCampaignChain.CurrentStage.IsCompleted == false)
                    {
                        // Replaces the list with the classes for the current campaign index,
                        // campaign id and stage id.
                        soldierClasses = RecruitingFieldConfig.FindNewVipCampaignClasses(
                            vipCampaignChain.CurrentCampaignIndex, 
                            vipCampaignChain.CurrentCampaign.Id, 
                            vipCampaignChain.CurrentStage.Id).ToList();
                    }

                    break;
                }
            }
        }
        
        // Mission types other than Campaign and VipCampaign, and null or empty ids, give an empty
        // list.
        return soldierClasses;
    }

    public int GetBossWonAttacksCondition()
    {
        return Config.BossMissionConfig.WonAttacksFindCondition;
    }

    #endregion


    #region IAdRewardConfiguration members

    public double GetAdRewardAmount(AdRewardName rewardName)
    {
        var reward = Config.AdRewardsConfig.FirstOrDefault(item => item.Name == rewardName);

        if (reward != null)
        {
            return reward.AdRewardAmount;
        }

        // Every ad reward is expected to be configured, so a missing name throws instead of
        // returning zero.
        throw new InvalidOperationException(string.Format("Can't find specified reward name: {0}", rewardName));
    }

    #endregion

    #region IPromoConfiguration members

    public bool AreChestsUnlocked()
    {
        // Compares the player's current campaign mission with String.Empty through
        // IsSpecifiedMissionCompleted.
        bool isChestsUnlocked = IsSpecifiedMissionCompleted(
            GameContext.Game.Player.Campaign.CurrentMissionId, 
            String.Empty);

        return isChestsUnlocked;
    }

    public StarterPackPresentationConfig GetStarterPackPresentationConfig(string productId)
    {
        var config = ShopProductsPresentationConfig.StarterPacksPresentationConfig
                .FirstOrDefault(item => item.ProductId == productId);

        if (config != null)
        {
            return config;
        }

        // Starter pack presentation data is required; IsStarterPackVisible therefore throws for an
        // unknown product.
        throw new InvalidOperationException(string.Format("Can't find specified starter pack config with id: {0}", productId));
    }

    public bool IsStarterPackVisible(string productId, string campaignMissionId)
    {
        StarterPackPresentationConfig presentationConfig = GetStarterPackPresentationConfig(productId);

        // A pack becomes visible once the given campaign mission is at or past the mission it is
        // configured to appear from.
        bool isPackVisible = IsSpecifiedMissionCompleted(
            campaignMissionId, 
            presentationConfig.VisibleFromCampaignMissionId);

        return isPackVisible;
    }

    public bool IsChestProductVisible(string chestProviderId, string campaignMissionId)
    {
        var chestPresentationConfig = ShopProductsPresentationConfig.ChestProvidersPresentationConfig
            .FirstOrDefault(entity => entity.ProviderId == chestProviderId);

        if (chestPresentationConfig != null)
        {
            return IsSpecifiedMissionCompleted(
                campaignMissionId,
                chestPresentationConfig.VisibleFromCampaignMissionId);
        }

        // Chests without presentation data are always shown.
        return true;
    }

    public double GetInAppPurchaseDiscountValue(string productId)
    {
        // Searches gold, gold multiplier and starter pack presentation entries, in that order, for
        // the first matching product id.
        var presentationConfig = GetInAppPurchasesPresentationConfig()
                                                .FirstOrDefault(item => item.ProductId == productId);

        if (presentationConfig != null)
        {
            return presentationConfig.DiscountValuePercent;
        }

        // Products without presentation data have no discount.
        return 0;
    }

    #endregion

    #region Properties

    private ClientConfig Config
    {
        // Read from GameContext on every access and not cached here, so the members that use it
        // directly see the current configuration.
        get { return GameContext.GameConfiguration; }
    }

    private GameConfig GameConfig
    {
        get { return Config.GameConfig; }
    }

    private MilitaryBaseConfig MilitaryBaseConfig
    {
        get{ return Config.MilitaryBaseConfig;}
    }

    private IList<TrainingNumberConfig> TrainingNumbersConfig
    {
        get { return Config.TrainingNumbersConfig; }
    }

    /// <summary>
    /// Cached helper; created on the first use of SkillConfigurationBase and reused afterwards.
    /// </summary>
    private ISkillConfigurationBase _skillConfigurationBase;
    private ISkillConfigurationBase SkillConfigurationBase
    {
        get
        {
            // Built from the ClientConfig current at first use and kept for the provider's
            // lifetime, unlike the properties that re-read Config each time.
            if(_skillConfigurationBase == null)
                _skillConfigurationBase = new SkillConfigurationBase(Config);
            return _skillConfigurationBase;
        }
    }

    private ISoldierConfigurationBase _soldierConfigurationBase;
    private ISoldierConfigurationBase SoldierConfigurationBase
    {
        get
        {
            // Same lazy create-once pattern as the skill helper, written with the null-coalescing
            // operator.
            return _soldierConfigurationBase ?? (_soldierConfigurationBase = new SoldierConfigurationBase(Config));
        }
    }

    private ChestConfiguration _chestConfiguration;
    private ChestConfiguration ChestConfiguration
    {
        get
        {
            // Created once from the configuration current at first use and shared by all chest
            // queries afterwards.
            if(_chestConfiguration == null)
                _chestConfiguration = new ChestConfiguration(Config);
            return _chestConfiguration;
        }
    }

    private ShopProductsPresentationConfig ShopProductsPresentationConfig
    {
        get
        {
            return Config.ShopProductsPresentationConfig;
        }
    }

    #endregion

    #region Helper methods

    private int GetDayIncome()
    {
        var strongBox = GameContext.Game.Player.StrongBox;
        // The day income is cast to float and rounded with Mathf.Round, so for example 1234.6
        // becomes 1235.
        return (int)Mathf.Round((float)strongBox.DayIncomeCash);
    }

    private bool IsSpecifiedMissionCompleted(string currentMissionId, string specifiedMissionId)
    {
        // Only the first campaign configuration is consulted; without any campaign nothing counts
        // as completed.
        var campaign = CampaignsConfig.FirstOrDefault();
        if (campaign != null)
        {
            int currentMissionIndex = campaign.Missions.FindIndex(entity => entity == currentMissionId);
            int specifiedMissionIndex = campaign.Missions.FindIndex(entity => entity == specifiedMissionId);

            // Completion compares positions in the mission list: current at position 5 and
            // required at position 3 gives true, and the same mission also counts as completed.
            return currentMissionIndex >= specifiedMissionIndex;
        }

        return false;
    }

    private AbstractSoldierData CreateRookieSoldierData(Rookie rookie, SoldierProfile soldierProfile, List<SkillSlot> skillSlots)
    {
        // Stats, class, genome and name are copied from the profile's initial values; the id is
        // the rookie's index.
        var soldierData = new AbstractSoldierData
        {
            Id = rookie.Index,
            FullName = soldierProfile.FullName,
            Level = GetLevel(soldierProfile.InitialStats.Experience),
            Class = soldierProfile.Class,
            Genome = soldierProfile.Genome,
            Experience = soldierProfile.InitialStats.Experience,
            Accuracy = soldierProfile.InitialStats.Accuracy,
            Attack = soldierProfile.InitialStats.Attack,
            Defense = soldierProfile.InitialStats.Defense,
            HealthPoints = soldierProfile.InitialStats.HealthPoints,
            NextTrainingNumber = soldierProfile.InitialStats.TrainingsCount + 1,
            SkillSlots = skillSlots
        };

        return soldierData;
    }

    private List<SkillSlot> CreateRookieSkillSlots(SoldierProfile soldierProfile)
    {
        var skillSlots = new List<SkillSlot>();

        // The 16 passive slots get ids 0 to 15 and are created empty.
        var passiveSkillSlotsCount = 16;
        for (int i = 0; i < passiveSkillSlotsCount; ++i)
        {
            var slot = new SkillSlot(i);
            skillSlots.Add(slot);
        }

        IList<InitialSkillConfig> skillsCfg = soldierProfile.InitialStats.InitialSkills;
        int activeSkillsStartId = Constants.SoldierActiveSlotsStartIndex;
        // Active slots are numbered from SoldierActiveSlotsStartIndex; the first ones take the
        // initial skills in order, and any initial skills beyond the active slot count are
        // ignored.
        for (int i = 0; i < Constants.SoldierActiveSlotsCount; ++i)
        {
            if (i < skillsCfg.Count)
            {
                var skillName = skillsCfg[i].Skill;

                var skillConfig = GetSkillConfig(skillName);
                // The configured level of each initial skill is turned into the value needed for
                // it, which becomes the skill's starting value.
                var skillLevelConfig = skillConfig.GetSkillLevelConfig(skillsCfg[i].Level);

                var skill = new Skill(skillName, skillLevelConfig.ValueRequired, false);
                // Slots that receive a skill are set to Work before the skill is placed in them.
                var slot = new ActiveSkillSlot(activeSkillsStartId + i) {State = SlotState.Work};

                slot.SetSkill(skill);
                skillSlots.Add(slot);
            }
            else
            {
                // Active slots left without an initial skill start Closed; with 3 initial skills
                // and 4 active slots, the fourth is Closed.
                skillSlots.Add(new ActiveSkillSlot(activeSkillsStartId + i) {State = SlotState.Closed});
            }
        }

        return skillSlots;
    }

    private RankConfig GetRankConfig(PlayerRank playerRank)
    {
        var config = Config.RanksConfig.FirstOrDefault(rank => rank.Rank == playerRank);

        if (config != null)
        {
            return config;
        }

        // Every rank used in rank data must be configured, including the one returned by Next for
        // GetPlayerRankData.
        throw new InvalidOperationException(string.Format("There is no config data which relates to {0} rank.", playerRank));
    }

    private IEnumerable<InAppPurchasePresentationConfig> GetInAppPurchasesPresentationConfig()
    {
        // The sequence is built lazily by Concat, so the presentation lists are read only when the
        // caller enumerates it; starter pack entries are cast to the shared presentation type.
        var presentationConfig =
            ShopProductsPresentationConfig.GoldPresentationConfig
                .Concat(ShopProductsPresentationConfig.GoldMultipliersPresentationConfig)
                .Concat(ShopProductsPresentationConfig.StarterPacksPresentationConfig.Cast<InAppPurchasePresentationConfig>());

        return presentationConfig;
    }

    #endregion
}
