/*
 * Converts between the game's enums and maps them to sprite names, camera anchors, scenes, config
 * lookups and shop product pictures. Most methods are stateless switch statements that throw
 * ArgumentException on values they do not map. The skill lookups read soldier class settings
 * through a shared static GameConfigProvider, while the room and shop-picture helpers build their
 * own providers. GetFlooredProductPicture sends gold to the in-app purchase list and every other
 * resource through ToProductResourceType to the shop product list, and both paths pick the icon of
 * the largest product that does not exceed the requested amount.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Common.Utils;
using Dranera.PocketTroopers.Common.Simulation;

/// <summary> 
/// Represents application level extension methods for enum types.
/// </summary> 
public static class EnumsExtension
{
    /// <summary>
    /// Shared provider used only by CanUseSkill and GetRequiredSoldierLevel; GetContainingRoom,
    /// GetFlooredGoldProductPicture and GetFlooredResourceProductPicture each create their own
    /// local instance instead.
    /// </summary>
    private static GameConfigProvider config = new GameConfigProvider();
        
    /// <summary>
    /// Only Healing has its own avatar state; Training, Fighter, NotBusy and any other state all
    /// map to Default.
    /// </summary>
    public static AvatarState ToAvatarState(this SoldierState soldierState)
    {
        return soldierState == SoldierState.Healing ? AvatarState.Healing : AvatarState.Default;
    }

    /// <summary>
    /// Returns the small icon sprite name for one of the four base parameters, and throws for any
    /// other value.
    /// </summary>
    public static string GetSpriteName(this BaseParameter parameter)
    {
        switch (parameter)
        {
            case BaseParameter.Health:
                return "IconHealthSmall";
            case BaseParameter.Attack:
                return "IconAttackSmall";
            case BaseParameter.Defence:
                return "IconDefenceSmall";
            case BaseParameter.Accuracy:
                return "IconAccuracySmall";
            default:
                throw new ArgumentException(string.Format("There is no soldier parameter named {0}", parameter));
        }
    }

    /// <summary>
    /// Only player soldier classes get an icon, so GetIconName uses this test to decide whether to
    /// return a name.
    /// </summary>
    public static bool HasIcon(this SoldierClass soldierClass)
    {
        return soldierClass.IsPlayerSoldier();
    }

    /// <summary>
    /// The icon name is the enum value's own name, for example "Sniper" for SoldierClass.Sniper,
    /// and is empty for classes without an icon.
    /// </summary>
    public static string GetIconName(this SoldierClass soldierClass)
    {
        return soldierClass.HasIcon() ? soldierClass.ToString() : string.Empty;
    }
    
    /// <summary>
    /// Scans the class's AvailableSkills list and returns true on the first entry for the skill. It
    /// returns true exactly when GetRequiredSoldierLevel would find the same entry instead of
    /// throwing.
    /// </summary>
    public static bool CanUseSkill(this SoldierClass soldierClass, SkillName skillName)
    {
        SoldierClassConfig soldierConfig = config.GetSoldierClassConfig(soldierClass);
        foreach (SkillDropConfig skillConfig in soldierConfig.AvailableSkills)
        {
            if (skillConfig.Skill == skillName)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Orders classes by the fixed ranking in GetSoldierClassOrder rather than by enum value, and
    /// returns a negative, zero or positive result, so it can be passed as a
    /// Comparison&lt;SoldierClass&gt;.
    /// </summary>
    public static int Compare(SoldierClass soldierClass1, SoldierClass soldierClass2)
    {
        int order1 = GetSoldierClassOrder(soldierClass1);
        int order2 = GetSoldierClassOrder(soldierClass2);

        // For example, Commando (1) against Sniper (4) gives a negative result, so Commando sorts
        // first; two unlisted classes both get 8 and compare as equal.
        return order1.CompareTo(order2);
    }

    /// <summary>
    /// Only Normal depends on isFighter; Training and Healing map directly, and any other status
    /// falls back to NotBusy.
    /// </summary>
    public static SoldierState ToSoldierState(this SoldierStatus status, bool isFighter)
    {
        switch (status)
        {
            case SoldierStatus.Normal:
                return isFighter ? SoldierState.Fighter : SoldierState.NotBusy;
            case SoldierStatus.Training:
                return SoldierState.Training;
            case SoldierStatus.Healing:
                return SoldierState.Healing;
            default:
                return SoldierState.NotBusy;
        }
    }

    /// <summary>
    /// Covers the four rooms that have camera anchors and throws for any other room name.
    /// </summary>
    public static MilitaryBaseCameraAnchorId ToAnchorId(this RoomName roomName)
    {
        switch (roomName)
        {
            case RoomName.CommandCenter:
                return MilitaryBaseCameraAnchorId.CommandCenter;
            case RoomName.Gym:
                return MilitaryBaseCameraAnchorId.Gym;
            case RoomName.Hospital:
                return MilitaryBaseCameraAnchorId.Hospital;
            case RoomName.Warehouse:
                return MilitaryBaseCameraAnchorId.Warehouse;
            default:
                throw new ArgumentException(string.Format("There is no room with name {0}", roomName));
        }
    }

    /// <summary>
    /// True for exactly the four anchors that ToRoomName accepts, so callers can test an anchor
    /// here before converting it and avoid the exception.
    /// </summary>
    public static bool IsRoomAnchor(this MilitaryBaseCameraAnchorId anchorId)
    {
        switch(anchorId)
        {
            case MilitaryBaseCameraAnchorId.CommandCenter:
            case MilitaryBaseCameraAnchorId.Gym:
            case MilitaryBaseCameraAnchorId.Hospital:
            case MilitaryBaseCameraAnchorId.Warehouse:
                return true;
            default:
                return false;
        }
    }

    public static RoomName ToRoomName(this MilitaryBaseCameraAnchorId anchorId)
    {
        switch (anchorId)
        {
            case MilitaryBaseCameraAnchorId.CommandCenter:
                return RoomName.CommandCenter;
            case MilitaryBaseCameraAnchorId.Hospital:
                return RoomName.Hospital;
            case MilitaryBaseCameraAnchorId.Gym:
                return RoomName.Gym;
            case MilitaryBaseCameraAnchorId.Warehouse:
                return RoomName.Warehouse;
            default:
                throw new ArgumentException(string.Format("The anchor ID {0} does not corresponds to any room name!", anchorId));
        }
    }

    /// <summary>
    /// Finds the room whose improvement configs list this improvement, scanning rooms in enum
    /// declaration order and returning the first match.
    /// </summary>
    public static RoomName GetContainingRoom(this RoomImprovementName improvementName)
    {
        var config = new GameConfigProvider();
        // Enum.GetValues returns every declared RoomName, so each room's improvement list is
        // checked until a match is found.
        var possibleRooms = (RoomName[])Enum.GetValues(typeof(RoomName));
        foreach (var possibleRoom in possibleRooms)
        {
            var improvements = config.GetRoomImprovementConfigs(possibleRoom);
            foreach (var improvement in improvements)
            {
                if (improvement.Name == improvementName)
                {
                    return possibleRoom;
                }
            }
        }
        // Reached only when no room's config lists the improvement.
        throw new ArgumentException(string.Format("There is no room improvement with name {0}", improvementName));
    }

    public static string ToLocalizedName(this RoomImprovementName improvementName)
    {
        return LocUtils.Room.GetImprovementDisplayName(improvementName);
    }

    /// <summary>
    /// Every weapon skill counts as offensive before the switch is reached; of the other skills,
    /// only the seven listed below do.
    /// </summary>
    public static bool IsOffensive(this SkillName skillName)
    {
        if (SkillUtils.IsWeapon(skillName))
        {
            return true;
        }

        switch (skillName)
        {
            case SkillName.Adrenaline:
            case SkillName.Chibakuhaha:
            case SkillName.EnergyShield:
            case SkillName.Gangulisme:
            case SkillName.GatlingDischarge:
            case SkillName.KamikazeC4:
            case SkillName.Pull:
                return true;
            default:
                return false;
        }
    }
    
    /// <summary>
    /// Only these four weapons are treated as melee; every other weapon returns false.
    /// </summary>
    public static bool IsMeleeWeapon(this WeaponName weapon)
    {
        switch (weapon)
        {
            case WeaponName.LumberjackAxe:
            case WeaponName.PanzerFaust:
            case WeaponName.PiBooster:
            case WeaponName.SarasAxe:
                return true;
            default:
                return false;
        }
    }
    
    /// <summary>
    /// Uses the same scan as CanUseSkill and returns the level from the first AvailableSkills entry
    /// for the skill. It throws when the class cannot use the skill, so callers can check
    /// CanUseSkill first.
    /// </summary>
    public static int GetRequiredSoldierLevel(this SkillName skillName, SoldierClass soldierClass)
    {
        SoldierClassConfig soldierConfig = config.GetSoldierClassConfig(soldierClass);
        foreach (SkillDropConfig skillConfig in soldierConfig.AvailableSkills)
        {
            if (skillConfig.Skill == skillName)
            {
                return skillConfig.SoldierLevelRequired;
            }
        }
        throw new ArgumentException(string.Format("Soldier of class {0} cannot use skill {1}.", soldierClass, skillName));
    }

    /// <summary>
    /// Only Cash and SkillPoints have shop product types; Gold and any other resource throw, which
    /// is why GetFlooredProductPicture sends Gold down a separate path.
    /// </summary>
    public static ResourceType ToProductResourceType(this PlayerResourceType playerResourceType)
    {
        ResourceType resourceType;
        switch (playerResourceType)
        {
            case PlayerResourceType.Cash:
                resourceType = ResourceType.VirtualMoney;
                break;
            case PlayerResourceType.SkillPoints:
                resourceType = ResourceType.Star;
                break;
            default:
                throw new ArgumentException(string.Format("Resource of type {0} cannot be bought in the shop for gold.", playerResourceType));
        }

        return resourceType;
    }

    /// <summary>
    /// Inverse of ToProductResourceType: VirtualMoney maps back to Cash and Star maps back to
    /// SkillPoints, and every other value throws.
    /// </summary>
    public static PlayerResourceType ToPlayerResourceType(this ResourceType resourceType)
    {
        switch (resourceType)
        {
            case ResourceType.Star:
                return PlayerResourceType.SkillPoints;
            case ResourceType.VirtualMoney:
                return PlayerResourceType.Cash;
            default:
                throw new ArgumentException(string.Format("There is no product resource type: {0}", resourceType));
        }
    }


    /// <summary>
    /// Unlike ToProductResourceType, this mapping also covers Gold, which gets the real-money icon.
    /// </summary>
    public static string GetSpriteName(this PlayerResourceType resource)
    {
        switch (resource)
        {
            case PlayerResourceType.Cash:
                return "IconVirtualMoney";

            case PlayerResourceType.SkillPoints:
                return "IconStar";

            case PlayerResourceType.Gold:
                return "IconRealMoney";

            default:
                throw new ArgumentException(string.Format("There is no resource of type {0}.", resource));
        }
    }


    /// <summary>
    /// Price type Stars corresponds to the SkillPoints resource; the other two keep their names.
    /// </summary>
    public static PlayerResourceType ToPlayerResourceType(this PriceType resource)
    {
        switch (resource)
        {
            case PriceType.Gold:
                return PlayerResourceType.Gold;
            case PriceType.Cash:
                return PlayerResourceType.Cash;
            case PriceType.Stars:
                return PlayerResourceType.SkillPoints;
            default:
                throw new ArgumentException(string.Format("There is no player resource type corresponding to the price type {0}", resource));
        }
    }

    /// <summary>
    /// Gold is priced through in-app currency purchases, and other resources through shop resource
    /// products; both paths choose the icon of the largest product that does not exceed the amount.
    /// </summary>
    public static string GetFlooredProductPicture(this PlayerResourceType resource, int amount)
    {
        if (resource == PlayerResourceType.Gold)
        {
            return GetFlooredGoldProductPicture(amount);
        }
        else
        {
            return GetFlooredResourceProductPicture(resource, amount);
        }
    }

    /// <summary>
    /// Only the Cash, Gold and SkillPoints reward components are resources; any other component
    /// throws.
    /// </summary>
    public static PlayerResourceType ToPlayerResourceType(this PlayerRewardComponent rewardComponent)
    {
        switch (rewardComponent)
        {
            case PlayerRewardComponent.Cash:
                return PlayerResourceType.Cash;
            case PlayerRewardComponent.Gold:
                return PlayerResourceType.Gold;
            case PlayerRewardComponent.SkillPoints:
                return PlayerResourceType.SkillPoints;
            default:
                throw new ArgumentException(string.Format("Cannot convert reward component {0} to any resource type.", rewardComponent));
        }
    }

    /// <summary>
    /// Maps each location to the battle location with the same name; CampaignTrainingArea has no
    /// selection location here, so it can only come from elsewhere.
    /// </summary>
    public static BattleLocationName ToBattleLocationName(this OpponentSelectionLocation opponentSelectionLocation)
    {
        switch (opponentSelectionLocation)
        {
            case OpponentSelectionLocation.NewYork:
                return BattleLocationName.NewYork;
            case OpponentSelectionLocation.Paris:
                return BattleLocationName.Paris;
            case OpponentSelectionLocation.London:
                return BattleLocationName.London;
            case OpponentSelectionLocation.Mexico:
                return BattleLocationName.Mexico;
            case OpponentSelectionLocation.Tokyo:
                return BattleLocationName.Tokyo;
            case OpponentSelectionLocation.MultiwaveDesert:
                return BattleLocationName.MultiwaveDesert;
            case OpponentSelectionLocation.MultiwaveHelicarrier:
                return BattleLocationName.MultiwaveHelicarrier;
            case OpponentSelectionLocation.MultiwaveJungle:
                return BattleLocationName.MultiwaveJungle;
            case OpponentSelectionLocation.MultiwaveHelicarrierChristmas:
                return BattleLocationName.MultiwaveHelicarrierChristmas;
            default:
                throw new ArgumentException(string.Format(
                        "The opponent selection location {0} does not corresponds to any battle location name!",
                        opponentSelectionLocation
                    )
                );
        }
    }

    /// <summary>
    /// These mappings, together with ToBattleLocationName from Scene, pair values by name, but
    /// CampaignTrainingArea maps to the MultiwaveDesert scene, which maps back to MultiwaveDesert.
    /// A new location needs a case in each of them, or it will throw at runtime.
    /// </summary>
    public static Scene ToScene(this BattleLocationName battleLocationName)
    {
        switch (battleLocationName)
        {
            case BattleLocationName.NewYork:
                return Scene.NewYork;
            case BattleLocationName.Paris:
                return Scene.Paris;
            case BattleLocationName.London:
                return Scene.London;
            case BattleLocationName.Mexico:
                return Scene.Mexico;
            case BattleLocationName.Tokyo:
                return Scene.Tokyo;
            // The story battles' training area is the desert multiwave scene, the tutorial's multiwave location.
            case BattleLocationName.CampaignTrainingArea:
            case BattleLocationName.MultiwaveDesert:
                return Scene.MultiwaveDesert;
            case BattleLocationName.MultiwaveHelicarrier:
                return Scene.MultiwaveHelicarrier;
            case BattleLocationName.MultiwaveJungle:
                return Scene.MultiwaveJungle;
            case BattleLocationName.MultiwaveHelicarrierChristmas:
                return Scene.MultiwaveHelicarrierChristmas;
            default:
                throw new ArgumentException(
                    string.Format("The battle location name {0} does not corresponds to any scene.", battleLocationName));
        }
    }
    
    /// <summary>
    /// Has no CampaignTrainingArea case, so a scene reached from that location comes back as
    /// MultiwaveDesert.
    /// </summary>
    public static BattleLocationName ToBattleLocationName(this Scene scene)
    {
        switch (scene)
        {
            case Scene.NewYork:
                return BattleLocationName.NewYork;
            case Scene.Paris:
                return BattleLocationName.Paris;
            case Scene.London:
                return BattleLocationName.London;
            case Scene.Mexico:
                return BattleLocationName.Mexico;
            case Scene.Tokyo:
                return BattleLocationName.Tokyo;
            case Scene.MultiwaveDesert:
                return BattleLocationName.MultiwaveDesert;
            case Scene.MultiwaveHelicarrier:
                return BattleLocationName.MultiwaveHelicarrier;
            case Scene.MultiwaveJungle:
                return BattleLocationName.MultiwaveJungle;
            case Scene.MultiwaveHelicarrierChristmas:
                return BattleLocationName.MultiwaveHelicarrierChristmas;
            default:
                throw new ArgumentException(
                    string.Format("The scene {0} does not corresponds to any battle location name.", scene));
        }
    }

    /// <summary>
    /// True for the four Multiwave scenes, which are the same four that ToScene produces for the
    /// Multiwave locations and CampaignTrainingArea.
    /// </summary>
    public static bool IsMultiwaveBattle(this Scene scene)
    {
        switch (scene)
        {
            case Scene.MultiwaveDesert:
            case Scene.MultiwaveHelicarrier:
            case Scene.MultiwaveJungle:
            case Scene.MultiwaveHelicarrierChristmas:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Unlike most mappings in this class, an unlisted reward type does not throw and returns the
    /// empty string set below.
    /// </summary>
    public static string GetChestIconName(this VipCampaignStageRewardType rewardType)
    {
        string iconName = String.Empty;
        switch (rewardType)
        {
            case VipCampaignStageRewardType.Simple:
                iconName = "SmallChest";
                break;
            case VipCampaignStageRewardType.Improved:
                iconName = "MediumChest";
                break;
            case VipCampaignStageRewardType.AmplifiedCash:
                iconName = "LargeChest1";
                break;
            case VipCampaignStageRewardType.AmplifiedGold:
                iconName = "LargeChest2";
                break;
            case VipCampaignStageRewardType.GoldRandom:
                iconName = "LargeChest3";
                break;
            case VipCampaignStageRewardType.Conservative:
                iconName = "LargeChest4";
                break;
        }
        return iconName;
    }

    /// <summary>
    /// Classifies a mission by the marker text its id contains; an id with no known marker is
    /// treated as Pvp.
    /// </summary>
    public static MissionType GetMissionTypeById(this string missionId)
    {
        // in tests it is empty, since the tested pvp battles have no mission id
        if (string.IsNullOrEmpty(missionId))
        {
            return MissionType.Pvp;
        }
        // The order of the checks matters because "VipCampaignMission" also contains
        // "CampaignMission": with the Campaign check first, VIP missions would be classified as
        // Campaign.
        if (missionId.Contains("VipCampaignMission"))
        {
            return MissionType.VipCampaign;
        }
        else if(missionId.Contains("LadderMission"))
        {
            return MissionType.Ladder;
        }
        else if(missionId.Contains("BossMission"))
        {
            return MissionType.Boss;
        }
        else if(missionId.Contains("FarmMission"))
        {
            return MissionType.Farm;
        }
        else if(missionId.Contains("CampaignMission"))
        {
            return MissionType.Campaign;
        }
        return MissionType.Pvp;
    }

    /// <summary>
    /// Gives the display rank used by Compare, from Commando as 1 to Assault as 7.
    /// </summary>
    private static int GetSoldierClassOrder(SoldierClass soldierClass)
    {
        switch (soldierClass)
        {
            case SoldierClass.Commando:
                return 1;
            case SoldierClass.Scout:
                return 2;
            case SoldierClass.Armor:
                return 3;
            case SoldierClass.Sniper:
                return 4;
            case SoldierClass.Medic:
                return 5;
            case SoldierClass.Heavy:
                return 6;
            case SoldierClass.Assault:
                return 7;
            default:
                // Every unlisted class shares rank 8, so those classes sort after the listed ones
                // and tie with each other.
                return 8;
        }
    }


    /// <summary>
    /// Picks the icon of the largest gold currency purchase whose GoldContent is at most the
    /// amount.
    /// </summary>
    private static string GetFlooredGoldProductPicture(int amount)
    {
        GameConfigProvider config = new GameConfigProvider();
        // Only purchases with currency content take part in the pick, whatever else the store
        // sells.
        List<InAppPurchase> purchases =
            config.GetPurchases(purchase => purchase.ContentType == InAppPurchaseContentType.Currency);

        // Sorting by GoldContent ascending lets the loop stop at the first purchase larger than
        // the amount.
        Comparison<InAppPurchase> sortPredicate = (p1, p2) => p1.GoldContent.CompareTo(p2.GoldContent);
        purchases.Sort(sortPredicate);

        for (int i = 0; i < purchases.Count; i++)
        {
            InAppPurchase purchase = purchases[i];

            // With contents 100, 500 and 1200 and an amount of 700, the first larger purchase is
            // 1200 at index 2, so the 500 purchase's icon is returned; an amount of exactly 500
            // gives the same result, since 500 is not greater than 500.
            if (purchase.GoldContent > amount)
            {
                // When even the smallest purchase exceeds the amount, for example an amount of 50
                // with the list above, there is no lower purchase, so the smallest purchase's own
                // icon is used.
                if (i > 0)
                {
                    InAppPurchase lowerPurchase = purchases[i - 1];
                    return ProductIdToProductIconNameMapper.GetResourceIconName(lowerPurchase.ProductId,
                        PlayerResourceType.Gold);
                }

                return ProductIdToProductIconNameMapper.GetResourceIconName(purchase.ProductId,
                    PlayerResourceType.Gold);
            }
        }


        // Reached when no purchase exceeds the amount, or when the list is empty; for example, an
        // amount of 2000 with the list above lands here.
        return ProductIdToProductIconNameMapper.GetBiggestResourceAmountIconName(PlayerResourceType.Gold);
    }

    /// <summary>
    /// Uses the same floor search as GetFlooredGoldProductPicture, but over shop resource products
    /// ranked by the amount the config reports for each.
    /// </summary>
    private static string GetFlooredResourceProductPicture(PlayerResourceType resource, int amount)
    {
        GameConfigProvider cfg = new GameConfigProvider();
        // Throws for resources other than Cash and SkillPoints, before any product is read.
        ResourceType productResourceType = resource.ToProductResourceType();
        List<ResourceProduct> products =
           cfg.GetShopResourceProducts(product => product.ResourceType == productResourceType);

        // Products are ranked by GetProductResourceAmount instead of by a field, so each product's
        // amount is looked up again in every comparison.
        Comparison<ResourceProduct> sortPredicate =
           (p1, p2) => cfg.GetProductResourceAmount(p1).CompareTo(cfg.GetProductResourceAmount(p2));
        products.Sort(sortPredicate);

        for (int i = 0; i < products.Count; i++)
        {
            ResourceProduct product = products[i];

            // The first product with an amount greater than the requested one triggers the pick,
            // which is the previous product, or this one when it is the first in the list.
            if (cfg.GetProductResourceAmount(product) > amount)
            {
                if (i > 0)
                {
                    ResourceProduct lowerProduct = products[i - 1];
                    return ProductIdToProductIconNameMapper.GetResourceIconName(lowerProduct.Id, resource);
                }

                return ProductIdToProductIconNameMapper.GetResourceIconName(product.Id, resource);
            }
        }

        // Used when every product's amount is at most the requested one, or when no product of
        // this type exists.
        return ProductIdToProductIconNameMapper.GetBiggestResourceAmountIconName(resource);
    }
}
