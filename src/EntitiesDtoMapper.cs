using CodeStage.AntiCheat.ObscuredTypes;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Common.Utils;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Class for mapping objects from DataTransferObject (DTO) namespace to application entities and vice versa.
/// </summary>
public static class EntitiesDtoMapper
{
    #region DTO Mappers
    /// <summary>
    /// Creates the data transfer object (DTO) for a specified <see cref="SkillSlot"/> instance.
    /// </summary>
    /// <param name="skillSlot">The entity to be mapped to DTO format.</param>
    /// <returns>The instance of <see cref="SkillSlotDTO"/> converted from the given <see cref="SkillSlot"/>.</returns>
    public static SkillSlotDTO ToDTO(this SkillSlot skillSlot)
    {
        AssertUtils.NotNull(skillSlot, "skillSlot");

        SkillSlotDTO dto = new SkillSlotDTO()
        {
            Index = skillSlot.Index,
            State = SlotState.Ready,
            ForActive = false
        };

        // An empty slot leaves Entity null, and the reverse mapping reads null as an empty slot.
        if (!skillSlot.IsEmpty)
        {
            dto.Entity = skillSlot.Skill.ToDTO();
        }

        return dto;
    }

    /// <summary>
    /// Creates the data transfer object (DTO) for a specified <see cref="ActiveSkillSlot"/> instance.
    /// </summary>
    /// <param name="skillSlot">The entity to be mapped to DTO format.</param>
    /// <returns>The instance of <see cref="SkillSlotDTO"/> converted from the given <see cref="ActiveSkillSlot"/>.</returns>
    public static SkillSlotDTO ToDTO(this ActiveSkillSlot skillSlot)
    {
        AssertUtils.NotNull(skillSlot, "skillSlot");

        SkillSlotDTO dto = new SkillSlotDTO()
        {
            Index = skillSlot.Index,
            State = skillSlot.State,
            ForActive = true
        };

        if (!skillSlot.IsEmpty)
        {
            dto.Entity = skillSlot.Skill.ToDTO();
        }

        return dto;
    }

    /// <summary>
    /// Creates the data transfer object (DTO) for a specified <see cref="Skill"/> instance.
    /// </summary>
    /// <param name="skill">The entity to be mapped to DTO format.</param>
    /// <returns>The instance of <see cref="SkillData"/> converted from the given <see cref="Skill"/>.</returns>
    public static SkillData ToDTO(this Skill skill)
    {
        AssertUtils.NotNull(skill, "skill");

        SkillData dto = new SkillData()
        {
            Name = skill.Name,
            Value = skill.Weight,
            IsBroken = skill.IsBroken
        };

        return dto;
    }

    /// <summary>
    /// Creates the list of data transfer object (DTO) instances for a specified collection of <see cref="SkillSlot"/> instances.
    /// </summary>
    /// <param name="skillSlots">The collection of entities to be mapped to DTO format.</param>
    /// <returns>The list of <see cref="SkillSlotDTO"/> instances converted from the given <see cref="SkillSlot"/> collection.</returns>
    public static List<SkillSlotDTO> ToDTOs(this IEnumerable<SkillSlot> skillSlots)
    {
        AssertUtils.NotNull(skillSlots, "skillSlots");

        List<SkillSlotDTO> dtos = new List<SkillSlotDTO>();

        foreach (SkillSlot skillSlot in skillSlots)
        {
            ActiveSkillSlot activeSkillSlot = skillSlot as ActiveSkillSlot;
            // Overloads are picked at compile time, so the cast is what sends active slots to the
            // ActiveSkillSlot overload. Without it every slot would be written with ForActive
            // false and State Ready.
            dtos.Add(activeSkillSlot == null ? skillSlot.ToDTO() : activeSkillSlot.ToDTO());
        }

        return dtos;
    }

    /// <summary>
    /// Creates the data transfer object (DTO) for a specified <see cref="RegistrationData"/> instance.
    /// </summary>
    /// <param name="registrationData">The entity to be mapped to DTO format.</param>
    /// <returns>The instance of <see cref="RegisterRequestDTO"/> converted from the given <see cref="RegistrationData"/>.</returns>
    public static RegisterRequestDTO ToDTO(this RegistrationData registrationData)
    {
        AssertUtils.NotNull(registrationData, "registrationData");
        var registerRequestDto = new RegisterRequestDTO();
        FillRegisterRequestDTO(registerRequestDto, registrationData);
        // Signing has to come after FillRegisterRequestDTO, because the signature is taken over
        // the request's Data as it stands at this moment.
        registerRequestDto.Signature = SecurityHelper.SignData(registerRequestDto.Data);
        return registerRequestDto;
    }

    /// <summary>
    /// Creates the data transfer object (DTO) for a specified <see cref="LoginData"/> instance.
    /// </summary>
    /// <param name="loginData">The entity to be mapped to DTO format.</param>
    /// <returns>The instance of <see cref="LoginRequestDTO"/> converted from the given <see cref="LoginData"/>.</returns>
    public static LoginRequestDTO ToDTO(this LoginData loginData)
    {
        AssertUtils.NotNull(loginData, "loginData");

        LoginRequestDTO loginRequestDto;

        var socialLoginData = loginData as SocialNetworkLoginData;
        if (socialLoginData != null)
        {
            loginRequestDto = FillSocialLoginRequestDTO(socialLoginData);
        }
        else
        {
            loginRequestDto = new LoginRequestDTO();
            FillLoginRequestDTO(loginRequestDto, loginData);
        }

        // Both branches must be fully filled before this point. The social branch also runs
        // FillLoginRequestDTO inside FillSocialLoginRequestDTO, so every request type is complete
        // when its Data is signed.
        loginRequestDto.Signature = SecurityHelper.SignData(loginRequestDto.Data);
        return loginRequestDto;
    }

    /// <summary>
    /// Creates the data transfer object (DTO) for a specified <see cref="SocialConnectData"/> instance.
    /// </summary>
    /// <param name="data">The entity to be mapped to DTO format.</param>
    /// <returns>The instance of <see cref="SocialConnectRequestDTO"/> converted from the given <see cref="SocialConnectData"/>.</returns>
    public static SocialConnectRequestDTO ToDTO(this SocialConnectData data)
    {
        AssertUtils.NotNull(data, "data");

        SocialConnectRequestDTO request;

        // Only OAuth and Game Center access data are supported. Any other access type throws
        // before the common fields are set.
        var oauthAccessData = data.AccessData as OAuthSocialNetworkAccessData;
        if (oauthAccessData != null)
        {
            request = new OAuthConnectRequestDTO
            {
                ClientAccessToken = oauthAccessData.AccessToken
            };
        }
        else if (data.AccessData is GameCenterAccessData)
        {
            GameCenterAccessData gameCenterAccessData = (GameCenterAccessData)data.AccessData;
            request = new GameCenterConnectRequestDTO
            {
                GameCenterSignature = gameCenterAccessData.GameCenterSignature,
                PublicKeyUrl = gameCenterAccessData.PublicKeyUrl,
                Salt = gameCenterAccessData.Salt,
                SignatureTimestamp = gameCenterAccessData.SignatureTimestamp
            };
        }
        else
        {
            throw new NotSupportedException("Implementation for current Access data does not supported.");
        }

        // The social id and friends are set after the branch so that they are shared by both
        // request types.
        request.SocialId = data.AccessData.UserId;

        // A null friends collection leaves Friends unset. An empty collection sends an empty list.
        if (data.Friends != null)
        {
            var fr = new List<string>();
            // Friend ids are formatted with the invariant culture so the text does not depend on
            // the device locale.
            foreach (var item in data.Friends.Select(item => item.ToString(CultureInfo.InvariantCulture)))
            {
                fr.Add(item);
            }
            request.Friends = fr;
        }

        return request;
    }

    #endregion

    #region DTO to entity mappers

    /// <summary>
    /// Converts a specified instance of <see cref="PlayerBattleDTO"/> to instance of <see cref="BattleData"/>.
    /// </summary>
    /// <param name="battleDto">The entity to be mapped to different format.</param>
    /// <returns>The instance of <see cref="BattleData"/> converted from the given <see cref="PlayerBattleDTO"/>.</returns>
    public static BattleData ToBattleData(this PlayerBattleDTO battleDto)
    {
        AssertUtils.NotNull(battleDto, "battleDto");

        // Both squads are read from the simulation's battle info, and the opponent squad is the
        // one in the camp opposite the player's.
        BattleInfo battle = battleDto.SimulationInfo.BattleInfo;

        BattleData battleData = new BattleData()
        {
            SimulationInfo = battleDto.SimulationInfo,
            PlayerSquadInfo = battle.GetSquad(battleDto.Camp),
            OpponentSquadInfo = battle.GetSquad(battleDto.Camp.GetOpponentCamp()),
            PlayerArmyResult = GetPlayerArmyResult(battleDto),
            Id = battleDto.Id,
            Reward = battleDto.Reward,
            TotalReward = battleDto.TotalReward,
            BattleResult = battleDto.Result,
            BattleLocationName = battleDto.LocationBack.LocationName,
            PlayerCamp = battleDto.Camp,
            Taunt = battleDto.Taunt
        };

        return battleData;
    }

    /// <summary>
    /// Converts a specified collection of <see cref="SkillSlotDTO"/> instances to <see cref="List{T}"/> of <see cref="SkillSlot"/> instances.
    /// </summary>
    /// <param name="dtos">The collection of DTO instances to be mapped to entity format instances.</param>
    /// <returns>The <see cref="List{T}"/> of <see cref="SkillSlot"/> instances converted from the given <see cref="SkillSlotDTO"/> collection.</returns>
    public static List<SkillSlot> ToEntities(this IEnumerable<SkillSlotDTO> dtos)
    {
        AssertUtils.NotNull(dtos, "dtos");
        return dtos.Select(dto => dto.ToEntity()).ToList();
    }

    /// <summary>
    /// Converts a specified instance of <see cref="SkillData"/> to instance of <see cref="Skill"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="Skill"/> converted from the given instance of <see cref="SkillData"/>.</returns>
    public static Skill ToEntity(this SkillData dto)
    {
        AssertUtils.NotNull(dto, "dto");
        return new Skill(dto.Name, dto.Value, dto.IsBroken);
    }

    /// <summary>
    /// Converts a specified instance of <see cref="SkillInfo"/> to instance of <see cref="Skill"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="Skill"/> converted from the given instance of <see cref="SkillInfo"/>.</returns>
    public static Skill ToEntity(this SkillInfo dto)
    {
        AssertUtils.NotNull(dto, "dto");
        Skill skill = new Skill(dto.Name, dto.Value, dto.IsBroken);
        // The skill is placed in a throwaway ActiveSkillSlot only so that skill.SkillSlot points
        // at a slot with the server's index. CreateSoldierBattleResultData reads skill.SkillSlot
        // to build the soldier's slot list, so removing this breaks the battle results.
        ActiveSkillSlot slot = new ActiveSkillSlot(dto.SlotIndex);
        slot.SetSkill(skill);
        return skill;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="SoldierDTO"/> to instance of <see cref="SoldierData"/>.
    /// </summary>
    /// <param name="soldierDto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="SoldierData"/> converted from the given instance of <see cref="SoldierDTO"/>.</returns>
    public static SoldierData ToEntity(this SoldierDTO soldierDto)
    {
        AssertUtils.NotNull(soldierDto, "soldierDto");

        SoldierData result = new SoldierData();

        result.UpdateAbstractSoldierData(soldierDto);
        result.Experience = soldierDto.Experience;
        result.IsFighter = soldierDto.IsFighter;
        result.FightingSquadIndex = soldierDto.FightingSquadIndex;
        result.Status = soldierDto.Status;
        result.Wound = soldierDto.Wound.ToEntity();
        result.MissionsCount = soldierDto.MissionsCount;
        result.KillsCount = soldierDto.KillsCount;
        result.FreeTrainingsCount = soldierDto.FreeTrainingsCount;
        result.Training = soldierDto.Training.ToEntity();
        // This must run after Training is assigned, because it reads the next level from the
        // Training entity that was just mapped.
        result.NextTrainingNumber = result.Training.NextTrainingLevel;
        result.FreeTrainingResetsCount = soldierDto.FreeTrainingResetsCount;

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="SoldierDTO"/> to instance of <see cref="ISoldier"/>
    /// with the <see cref="AbstractSoldierData"/> implementation
    /// </summary>
    /// <param name="soldierDto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="ISoldier"/> converted from the given instance of <see cref="SoldierDTO"/>.</returns>
    public static ISoldier ToAbstractSoldier(this SoldierDTO soldierDto)
    {
        AssertUtils.NotNull(soldierDto, "soldierDto");

        AbstractSoldierData result = new AbstractSoldierData();
        // The Training entity is built only to read NextTrainingLevel. Unlike
        // ToEntity(SoldierDTO), it is not kept on the result.
        Training training = soldierDto.Training.ToEntity();
        result.UpdateAbstractSoldierData(soldierDto);
        result.Experience = soldierDto.Experience;
        result.NextTrainingNumber = training.NextTrainingLevel;

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="PlayerDTO"/> to instance of <see cref="PlayerProfileData"/>.
    /// </summary>
    /// <param name="playerDto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="PlayerProfileData"/> converted from the given instance of <see cref="PlayerDTO"/>.</returns>
    public static PlayerProfileData ToEntity(this PlayerDTO playerDto)
    {
        AssertUtils.NotNull(playerDto, "playerDto");

        PlayerProfileData playerProfileData = new PlayerProfileData
        {
            Id = playerDto.Id,
            Name = playerDto.Name,
            RenamesCount = playerDto.RenamesCount,
            ArmyData = ToEntity(playerDto.Army, playerDto.Arsenal),
            TrainingFieldData = playerDto.RecruitingField.ToEntity(),
            GameRating = playerDto.GameRating,
            AttacksCount = playerDto.AttacksCount,
            Money = playerDto.Money,
            SkillPoints = playerDto.SkillPoints,
            Group = playerDto.Group,
            TutorialProgress = playerDto.TutorialProgress,
            MilitaryBaseData = playerDto.MilitaryBase.ToEntity(),
            BattlePreparingStateData = playerDto.BattlePreparingState.ToEntity(),
            RegistrationDate = playerDto.RegistrationDate,
            IAPCount = playerDto.IAPCount,
            IAPTotalUSD = playerDto.IAPTotalUSD,
            GoldMultiplier = playerDto.GoldMultiplier,
            CampaignProgressData = playerDto.CampaignProgress.ToEntity(),
            FarmProgressData = playerDto.FarmProgress.ToEntity(),
            BossProgressData = playerDto.BossProgress.ToEntity(),
            VipCampaignProgressData = playerDto.VipCampaignProgress.ToEntity(),
            RaidProgressData = playerDto.RaidProgress.ToEntity(),
            StrongBoxLastCollect = playerDto.StrongBox.LastCollect,
            Country = playerDto.Country,
            SocialConnectionsData = playerDto.SocialConnections.ToEntity(),
            BattlesWon = playerDto.BattlesWon,
            IsRatedUs = playerDto.IsRatedUs,
            VipSubscriptionData = playerDto.VipSubscription.ToEntity(),
            IsTestMode = playerDto.IsTestMode,
            IsAnalyticsDisabled = playerDto.IsAnalyticsDisabled,
            AdRewards = playerDto.AdRewards.Rewards.ToEntity(),
            Inventory = playerDto.Inventory.ToEntity(),
            ChestProvidersData = playerDto.ChestProgress.ToEntity(),
            IsStartedPackPurchased = playerDto.PromotedPacks.IsStarterPackPurchased
        };

        // Update campaign and farm summary storages due to player data from the server contains relevant missions data always
        UpdateStorageUtility.UpdateCampaignStorage(playerDto.CampaignProgress);
        UpdateStorageUtility.UpdateFarmStorage(playerDto.FarmProgress);
        UpdateStorageUtility.UpdateBossesStorage(playerDto.BossProgress);
        UpdateStorageUtility.UpdateLaddersStorage(playerDto.LadderProgress);
        UpdateStorageUtility.UpdateVipCampainStorage(playerDto.VipCampaignProgress);

        return playerProfileData;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="InventoryDTO"/> to instance of <see cref="InventoryData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="InventoryData"/> converted from the given instance of <see cref="InventoryDTO"/>.</returns>
    public static InventoryData ToEntity(this InventoryDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        InventoryData items = new InventoryData();

        List<InventorySlotItemData> slotItems = new List<InventorySlotItemData>();
        // A null SlotItems list gives an empty inventory, never a null list.
        if (dto.SlotItems != null)
        {
            foreach (InventorySlotItemDTO slotItemDto in dto.SlotItems)
            {
                slotItems.Add(slotItemDto.ToEntity());
            }
        }

        items.SlotItems = slotItems;

        return items;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="InventorySlotItemDTO"/> to instance of <see cref="InventorySlotItemData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="InventorySlotItemData"/> converted from the given instance of <see cref="InventorySlotItemDTO"/>.</returns>
    public static InventorySlotItemData ToEntity(this InventorySlotItemDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        InventorySlotItemData result = null;
        // Chest slots are the only inventory item type handled here. Any other type throws below
        // rather than being dropped.
        var chestItemDto = dto as ChestSlotItemDTO;
        if (chestItemDto != null)
        {
            result = new ChestSlotItemData
            {
                ChestQuality = chestItemDto.ChestQuality
            };
        }

        if (result != null)
        {
            result.SlotIndex = dto.SlotIndex;
            result.ItemsCount = dto.ItemsCount;
            return result;
        }

        // The message names the runtime type so that an unmapped item type can be identified.
        throw new NotImplementedException(string.Format("The inventory item type {0} is not supported.", dto.GetType().Name));
    }

    /// <summary>
    /// Converts a specified instance of <see cref="ArmyDTO"/> to instance of <see cref="ArmyData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <param name="arsenal">The DTO instance of <see cref="ArsenalDTO"/> to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="ArmyData"/> converted from the given instance of <see cref="ArmyDTO"/>.</returns>
    public static ArmyData ToEntity(this ArmyDTO dto, ArsenalDTO arsenal)
    {
        AssertUtils.NotNull(dto, "dto");
        AssertUtils.NotNull(arsenal, "arsenal");

        // The soldiers are mapped first, and the arsenal data and temporary skills are attached to
        // that same ArmyData afterwards.
        var result = dto.ToEntity();

        result.ArsenalData = arsenal.ToEntity();
        result.SkillTemporaryItems = arsenal.TemporarySkills.ToEntity();

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="ArmyDTO"/> to instance of <see cref="ArmyData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="ArmyData"/> converted from the given instance of <see cref="ArmyDTO"/>.</returns>
    public static ArmyData ToEntity(this ArmyDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        // The soldiers are copied to an array once, so the result array and the loop share one
        // length and one order.
        var soldiers = dto.Soldiers.ToArray();
        var result = new ArmyData
        {
            Soldiers = new SoldierData[soldiers.Length],
            IsArsenalExtraSlotsUnlocked = dto.IsArsenalExtraSlotsUnlocked,
            FreeTrainingResetsCount = dto.FreeTrainingResetsCount
        };

        for (int i = 0; i < soldiers.Length; i++)
        {
            SoldierDTO soldierDto = soldiers[i];
            result.Soldiers[i] = soldierDto.ToEntity();
        }

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="RaidOpponentDTO"/> to instance of <see cref="RaidOpponentData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="RaidOpponentData"/> converted from the given instance of <see cref="RaidOpponentDTO"/>.</returns>
    public static RaidOpponentData ToEntity(this RaidOpponentDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        // The reroll timer starts at mapping time, so the remaining time counts from when the
        // response was converted rather than from when the server sent it.
        var resetTimer = new LazyTimer(dto.RerollRemainingTime);
        resetTimer.Start();

        RaidOpponentData result = new RaidOpponentData(resetTimer)
        {
            Id = dto.Id,
            Name = dto.Name,
            GameRating = dto.GameRating,
            IsAvailable = !dto.HasShield && !dto.IsOnline,
            PossibleReward = dto.PossibleReward,
            Soldiers = dto.Soldiers.Select(item => item.ToAbstractSoldier()).ToArray()
        };

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="RecruitingFieldDTO"/> to instance of <see cref="TrainingFieldData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="TrainingFieldData"/> converted from the given instance of <see cref="RecruitingFieldDTO"/>.</returns>
    public static TrainingFieldData ToEntity(this Dranera.PocketTroopers.Communication.DataTransferObjects.RecruitingFieldDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");
        return new TrainingFieldData(dto.Rookies, dto.Timer);
    }

    /// <summary>
    /// Converts a specified instance of <see cref="SkillSlotDTO"/> to instance of <see cref="SkillSlot"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="SkillSlot"/> converted from the given instance of <see cref="SkillSlotDTO"/>.</returns>
    public static SkillSlot ToEntity(this SkillSlotDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        // ForActive decides the runtime slot type, and only active slots keep a State. For a plain
        // slot the DTO's State is ignored.
        SkillSlot skillSlot = dto.ForActive ? new ActiveSkillSlot(dto.Index) : new SkillSlot(dto.Index);

        if (skillSlot is ActiveSkillSlot)
        {
            (skillSlot as ActiveSkillSlot).State = dto.State;
        }

        // A null Entity means the slot stays empty, which matches what ToDTO writes for empty
        // slots.
        if (dto.Entity != null)
        {
            Skill skill = dto.Entity.ToEntity();
            skillSlot.SetSkill(skill);
        }

        return skillSlot;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="LadderLeaderboard"/> to instance of <see cref="LadderLeaderboardsData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="LadderLeaderboardsData"/> converted from the given instance of <see cref="LadderLeaderboard"/>.</returns>
    public static LadderLeaderboardsData ToEntity(this Dranera.PocketTroopers.Common.LadderLeaderboard dto)
    {
        AssertUtils.NotNull(dto, "dto");

        // The rank, reward groups and leaderboard are passed through without conversion.
        LadderLeaderboardsData ladderLeaderboards = new LadderLeaderboardsData(dto.Rank, dto.LadderRewardGroups, dto.Leaderboard);

        return ladderLeaderboards;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="MilitaryBaseDTO"/> to instance of <see cref="MilitaryBaseData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="MilitaryBaseData"/> converted from the given instance of <see cref="MilitaryBaseDTO"/>.</returns>
    public static MilitaryBaseData ToEntity(this Dranera.PocketTroopers.Communication.DataTransferObjects.MilitaryBaseDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        List<RoomData> roomDatas = new List<RoomData>();
        foreach (RoomDTO roomDto in dto.Rooms)
        {
            RoomData data = roomDto.ToEntity();
            roomDatas.Add(data);
        }

        return new MilitaryBaseData(roomDatas.ToArray());
    }

    /// <summary>
    /// Converts a specified instance of <see cref="FriendSoldierHelpDTO"/> to instance of <see cref="FriendSoldierHelpData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="FriendSoldierHelpData"/> converted from the given instance of <see cref="FriendSoldierHelpDTO"/>.</returns>
    public static FriendSoldierHelpData[] ToEntity(this FriendSoldierHelpDTO[] dto)
    {
        AssertUtils.NotNull(dto, "dto");

        var soldierHelpList = new List<FriendSoldierHelpData>();
        foreach (var friendSoldier in dto)
        {
            var friendSoldierHelpData = friendSoldier.FriendSoldier.ToEntity();
            // The identity arguments follow the PlayerSocialIdentity order: Vk, Facebook, Game
            // Center, Google.
            var publicIdentity = new PlayerSocialIdentity(friendSoldier.FriendVkId, friendSoldier.FriendFacebookId, friendSoldier.FriendGameCenterId, friendSoldier.FriendGoogleId);
            soldierHelpList.Add(new FriendSoldierHelpData(friendSoldierHelpData, friendSoldier.FriendId, publicIdentity));
        }

        return soldierHelpList.ToArray();
    }

    /// <summary>
    /// Converts a specified instance of <see cref="RoomDTO"/> to instance of <see cref="RoomData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="RoomData"/> converted from the given instance of <see cref="RoomDTO"/>.</returns>
    public static RoomData ToEntity(this Dranera.PocketTroopers.Communication.DataTransferObjects.RoomDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        RoomData result = new RoomData(dto.Name);

        foreach (RoomImprovementDTO roomImprovementDto in dto.Improvements)
        {
            RoomImprovementData roomImprovement = roomImprovementDto.ToEntity();
            result.AddImprovement(roomImprovement);
        }

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="RoomImprovementDTO"/> to instance of <see cref="RoomImprovementData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="RoomImprovementData"/> converted from the given instance of <see cref="RoomImprovementDTO"/>.</returns>
    public static RoomImprovementData ToEntity(this RoomImprovementDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        var result = new RoomImprovementData(dto.Name, dto.Level);

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="WoundDTO"/> to instance of <see cref="Wound"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="Wound"/> converted from the given instance of <see cref="WoundDTO"/>.</returns>
    public static Wound ToEntity(this WoundDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        Wound result = new Wound(dto.Name, dto.Timer);

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="TrainingDTO"/> to instance of <see cref="Training"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="Training"/> converted from the given instance of <see cref="TrainingDTO"/>.</returns>
    public static Training ToEntity(this TrainingDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        // The parameter distribution is copied after construction, because the constructor takes
        // only the timer and the number.
        Training result = new Training(dto.Timer, dto.Number) { ParametersDistribution = dto.ParametersDistribution };

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="BattlePreparingStateDTO"/> to instance of <see cref="BattlePreparingStateData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="BattlePreparingStateData"/> converted from the given instance of <see cref="BattlePreparingStateDTO"/>.</returns>
    public static BattlePreparingStateData ToEntity(this BattlePreparingStateDTO dto)
    {
        // A missing preparing state maps to null, which means no battle is being prepared.
        BattlePreparingStateData result = dto == null ? null : new BattlePreparingStateData()
        {
            BattleType = dto.BattleType,
            BattleLocationBack = dto.LocationBack,
            BattleInfo = dto.BattleInfo,
            PreparingTimer = dto.PreparingTimer,
            CurrentWaveIndex = dto.WaveIndex,
            WavesCount = dto.WavesCount,
            CurrentReward = dto.CurrentReward,
            MissionId = dto.MissionId
        };

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="CampaignProgressDTO"/> to instance of <see cref="CampaignProgressData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="CampaignProgressData"/> converted from the given instance of <see cref="CampaignProgressDTO"/>.</returns>
    public static CampaignProgressData ToEntity(this CampaignProgressDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        CampaignProgressData result = new CampaignProgressData()
        {
            Name = dto.Name,
            IsCompleted = dto.IsCompleted,
            MissionId = dto.MissionId
        };

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="FarmProgressDTO"/> to instance of <see cref="FarmProgressData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="FarmProgressData"/> converted from the given instance of <see cref="FarmProgressDTO"/>.</returns>
    public static FarmProgressData ToEntity(this FarmProgressDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        FarmProgressData result = new FarmProgressData()
        {
            Timer = dto.Timer
        };

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="BossProgressDTO"/> to instance of <see cref="BossProgressData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="BossProgressData"/> converted from the given instance of <see cref="BossProgressDTO"/>.</returns>
    public static BossProgressData ToEntity(this BossProgressDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        BossProgressData result = new BossProgressData()
        {
            AttacksWonCounter = dto.AttacksWonCounter
        };

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="RaidProgressDTO"/> to instance of <see cref="RaidProgressData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="RaidProgressData"/> converted from the given instance of <see cref="RaidProgressDTO"/>.</returns>
    public static RaidProgressData ToEntity(this Dranera.PocketTroopers.Communication.DataTransferObjects.RaidProgressDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        RaidProgressData result = new RaidProgressData
        {
            Timer = dto.Timer,
            OpponentsCount = dto.Opponents.Count(opponent => !string.IsNullOrEmpty(opponent))
        };
        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="VipCampaignProgressDTO"/> to instance of <see cref="VipCampaignProgressData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="VipCampaignProgressData"/> converted from the given instance of <see cref="VipCampaignProgressDTO"/>.</returns>
    public static VipCampaignProgressData ToEntity(this VipCampaignProgressDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        VipCampaignProgressData result = new VipCampaignProgressData(dto.IsInitialized, dto.VipCampaigns.ToEntity(), dto.Count);

        return result;
    }

    /// <summary>
    /// Converts a specified instance of collection of <see cref="VipCampaignDTO"/> to instance of <see cref="List{VipCampaign}"/>.
    /// </summary>
    /// <param name="dtos">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="List{VipCampaign}"/> converted from the given instance of <see cref="VipCampaignDTO"/>.</returns>
    public static List<VipCampaign> ToEntity(this IEnumerable<VipCampaignDTO> dtos)
    {
        AssertUtils.NotNull(dtos, "dtos");

        var result = new List<VipCampaign>();

        foreach (var item in dtos)
        {
            VipCampaign vipCampaign = null;

            // A null entry maps to a null entity at the same position, so indexes in the result
            // match those in the DTO list.
            if (item != null)
            {
                vipCampaign = item.ToEntity();
            }

            result.Add(vipCampaign);
        }

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="VipCampaignDTO"/> to instance of <see cref="VipCampaign"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="VipCampaign"/> converted from the given instance of <see cref="VipCampaignDTO"/>.</returns>
    public static VipCampaign ToEntity(this Dranera.PocketTroopers.Communication.DataTransferObjects.VipCampaignDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        var vipCampaignStagesDtos = dto.Stages;

        var vipCampaignStages = vipCampaignStagesDtos.ToEntity(dto.Id);

        VipCampaign result = new VipCampaign(dto.Id, vipCampaignStages, dto.BonusVipSubscriptionId);

        return result;
    }

    /// <summary>
    /// Converts a specified instance of collection of <see cref="VipCampaignStageDTO"/> to instance of <see cref="List{VipCampaignStage}"/>.
    /// </summary>
    /// <param name="dtos">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="List{VipCampaignStage}"/> converted from the given instance of <see cref="VipCampaignStageDTO"/>.</returns>
    public static List<VipCampaignStage> ToEntity(this IEnumerable<VipCampaignStageDTO> dtos, string vipCampaignId)
    {
        AssertUtils.NotNull(dtos, "dtos");
        var result = new List<VipCampaignStage>();

        foreach (var item in dtos)
        {
            VipCampaignStage vipCampaignStage = null;

            // A null stage stays null at its position. Each stage is given the campaign id,
            // because the stage DTO does not carry it.
            if (item != null)
            {
                vipCampaignStage = item.ToEntity(vipCampaignId);
            }

            result.Add(vipCampaignStage);
        }

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="VipCampaignStageDTO"/> to instance of <see cref="VipCampaignStage"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="VipCampaignStage"/> converted from the given instance of <see cref="VipCampaignStageDTO"/>.</returns>
    public static VipCampaignStage ToEntity(this VipCampaignStageDTO dto, string vipCampaignId)
    {
        AssertUtils.NotNull(dto, "dto");

        var vipCampaignMissionsDtos = dto.Missions;

        var vipCampaignMissions = vipCampaignMissionsDtos.ToEntity();

        VipCampaignStage result = new VipCampaignStage(dto.Id, vipCampaignId, vipCampaignMissions, dto.Reward, dto.IsRewardCollected, dto.CompletedAt, dto.MissionsCount);

        return result;
    }

    /// <summary>
    /// Converts a specified instance of collection of <see cref="VipCampaignMissionDTO"/> to instance of <see cref="List{VipCampaignMission}"/>.
    /// </summary>
    /// <param name="dtos">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="List{VipCampaignMission}"/> converted from the given instance of <see cref="VipCampaignMissionDTO"/>.</returns>
    public static List<VipCampaignMission> ToEntity(this IEnumerable<VipCampaignMissionDTO> dtos)
    {
        AssertUtils.NotNull(dtos, "dtos");
        var result = new List<VipCampaignMission>();

        foreach (var item in dtos)
        {
            VipCampaignMission vipCampaignMission = null;

            // A null mission entry stays null, so positions are kept.
            if (item != null)
            {
                vipCampaignMission = item.ToEntity();
            }

            result.Add(vipCampaignMission);
        }

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="VipCampaignMissionDTO"/> to instance of <see cref="VipCampaignMission"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="VipCampaignMission"/> converted from the given instance of <see cref="VipCampaignMissionDTO"/>.</returns>
    public static VipCampaignMission ToEntity(this VipCampaignMissionDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        VipCampaignMission result = new VipCampaignMission(dto.Id, dto.IsCompleted);

        return result;
    }

    /// <summary>
    /// Converts a collection of BossOpponentDTO to collection of BossOpponent entities.
    /// </summary>
    /// <param name="dtos">Collection to convert.</param>
    /// <returns>Collection of BossOpponent.</returns>
    public static List<BossOpponent> ToEntities(this IEnumerable<BossOpponentDTO> dtos)
    {
        AssertUtils.NotNull(dtos, "dtos");

        var result = new List<BossOpponent>();

        foreach (var item in dtos)
        {
            BossOpponent bossOpponent = null;

            // A null opponent DTO gives a null entry in the list instead of being skipped.
            if (item != null)
            {
                bossOpponent = item.ToEntity();
            }

            result.Add(bossOpponent);
        }

        return result;
    }

    public static List<LadderOpponent> ToEntities(this IEnumerable<LadderOpponentDTO> dtos, ILadderComponent networkComponent)
    {
        AssertUtils.NotNull(dtos, "dtos");
        AssertUtils.NotNull(networkComponent, "networkComponent");

        var result = new List<LadderOpponent>();

        foreach (var item in dtos)
        {
            LadderOpponent ladderOpponent = null;

            // A null ladder opponent stays null. The network component is handed to each
            // LadderOpponent, so it must not be null.
            if (item != null)
            {
                ladderOpponent = item.ToEntity(networkComponent);
            }

            result.Add(ladderOpponent);
        }

        return result;
    }

    /// <summary>
    /// Converts a collection of MissionSummaryDTO to collection of MissionSummary entities.
    /// </summary>
    /// <param name="dtos">Collection to convert.</param>
    /// <returns>Collection of MissionSummary.</returns>
    public static List<MissionSummary> ToEntities(this IEnumerable<MissionSummaryDTO> dtos)
    {
        AssertUtils.NotNull(dtos, "dtos");

        var result = new List<MissionSummary>();

        foreach (var item in dtos)
        {
            MissionSummary missionSummary = null;

            // A null mission summary keeps its position as a null entry.
            if (item != null)
            {
                missionSummary = item.ToEntity();
            }

            result.Add(missionSummary);
        }

        return result;
    }

    public static IEnumerable<PlayerStats> ToEntities(this IEnumerable<PlayerStatsDTO> playersStatsDtos)
    {
        AssertUtils.NotNull(playersStatsDtos, "playersStatsDtos");

        var playersStats = new List<PlayerStats>();

        foreach (PlayerStatsDTO playersStatsDto in playersStatsDtos)
        {
            playersStats.Add(playersStatsDto.ToEntity());
        }

        return playersStats;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="SocialConnectionsDTO"/> to instance of <see cref="SocialConnectionsData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="SocialConnectionsData"/> converted from the given instance of <see cref="SocialConnectionsDTO"/>.</returns>
    public static SocialConnectionsData ToEntity(this SocialConnectionsDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");
        // All four networks are passed in the same order: Vk, Facebook, Game Center, Google.
        return new SocialConnectionsData(dto.Vk.ToEntity(), dto.Facebook.ToEntity(), dto.GameCenter.ToEntity(), dto.Google.ToEntity());
    }

    /// <summary>
    /// Converts a specified instance of <see cref="SocialConnectionDTO"/> to instance of <see cref="SocialConnectionData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="SocialConnectionData"/> converted from the given instance of <see cref="SocialConnectionDTO"/>.</returns>
    public static SocialConnectionData ToEntity(this SocialConnectionDTO dto)
    {
        // A missing social connection maps to null, so SocialConnectionsData can tell a network
        // that is not connected from one that is connected with no groups.
        return dto != null ? new SocialConnectionData(dto.Groups.ToArray(), dto.InternalId) : null;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="VipSubscriptionDTO"/> to instance of <see cref="VipSubscriptionData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="VipSubscriptionData"/> converted from the given instance of <see cref="VipSubscriptionDTO"/>.</returns>
    public static VipSubscriptionData ToEntity(this VipSubscriptionDTO dto)
    {
        // A missing subscription maps to null.
        return dto != null ? new VipSubscriptionData { Id = dto.Id, Timer = dto.Timer } : null;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="ArsenalDTO"/> to instance of <see cref="ArsenalData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="ArsenalData"/> converted from the given instance of <see cref="ArsenalDTO"/>.</returns>
    public static ArsenalData ToEntity(this ArsenalDTO dto)
    {
        // Select is deferred, so every enumeration of OccupiedSlots maps the DTO slots again into
        // new SkillSlot objects. A missing arsenal gives zero free slots and an empty list instead
        // of null.
        return dto != null
            ? new ArsenalData
        {
            FreeSlotsCount = dto.FreeSlotsCount,
            OccupiedSlots = dto.OccupiedSlots.Select(skillSlot => skillSlot.ToEntity())
        }
            : new ArsenalData
            {
                FreeSlotsCount = 0,
                OccupiedSlots = new List<SkillSlot>()
            };
    }

    /// <summary>
    /// Converts a specified instance of <see cref="LadderResultNotificationDTO"/> to instance of <see cref="LadderResultInboxItemData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="LadderResultInboxItemData"/> converted from the given instance of <see cref="LadderResultNotificationDTO"/>.</returns>
    public static LadderResultInboxItemData ToEntity(this LadderResultNotificationDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        return new LadderResultInboxItemData
        {
            NotificationId = dto.Id,
            LadderLevel = dto.LadderLevel,
            LadderName = dto.LadderName,
            LadderPosition = dto.LadderPosition,
            LadderAwardedGroupIndex = dto.AwardedGroupIndex,
            LadderReward = dto.LadderReward,
            LadderFinishedAt = dto.LadderFinishedAt
        };
    }

    /// <summary>
    /// Converts a specified instance of <see cref="TextNotificationDTO"/> to instance of <see cref="TextMessageInboxItemData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="TextMessageInboxItemData"/> converted from the given instance of <see cref="TextNotificationDTO"/>.</returns>
    public static TextMessageInboxItemData ToEntity(this TextNotificationDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        return new TextMessageInboxItemData(dto.Id, dto.LocalizedText);
    }

    /// <summary>
    /// Converts a specified instance of <see cref="VipCampaignAutoCollectedRewardNotificationDTO"/> to instance of <see cref="VipCampaignAutoCollectedRewardInboxItemData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="VipCampaignAutoCollectedRewardInboxItemData"/> converted from the given instance of <see cref="VipCampaignAutoCollectedRewardNotificationDTO"/>.</returns>
    public static VipCampaignAutoCollectedRewardInboxItemData ToEntity(this VipCampaignAutoCollectedRewardNotificationDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        return new VipCampaignAutoCollectedRewardInboxItemData(dto.Id);
    }

    /// <summary>
    /// Converts a specified instance of <see cref="FriendSoldierHelpNotificationDTO"/> to instance of <see cref="FriendHelpInboxItemData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="FriendHelpInboxItemData"/> converted from the given instance of <see cref="FriendSoldierHelpNotificationDTO"/>.</returns>
    public static FriendHelpInboxItemData ToEntity(this FriendSoldierHelpNotificationDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        // The consumer identity uses the same network order as the other PlayerSocialIdentity
        // calls.
        var identity = new PlayerSocialIdentity(dto.ConsumerVkId, dto.ConsumerFacebookId, dto.ConsumerGameCenterId, dto.ConsumerGoogleId);
        return new FriendHelpInboxItemData(dto.Id, identity, dto.ConsumerGameRating, dto.SkillPointsReward);
    }

    /// <summary>
    /// Converts a specified instance of <see cref="VipCampaignStageUnlockedNotificationDTO"/> to instance of <see cref="VipCampaignStageUnlockedInboxData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="VipCampaignStageUnlockedInboxData"/> converted from the given instance of <see cref="VipCampaignStageUnlockedNotificationDTO"/>.</returns>
    public static VipCampaignStageUnlockedInboxData ToEntity(this VipCampaignStageUnlockedNotificationDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        return new VipCampaignStageUnlockedInboxData(dto.Id);
    }

    /// <summary>
    /// Converts a specified instance of <see cref="TemporaryItemDTO"/> to instance of <see cref="TemporaryItem"/>.
    /// </summary>
    /// <param name="dtos">The collection of instances of <see cref="TemporaryItemDTO{T}"/>.</param>
    /// <returns>The instance of <see cref="TemporaryItem{Skill}"/> converted from the given instance of <see cref="TemporaryItemDTO{T}"/>.</returns>
    public static IEnumerable<TemporaryItem<Skill>> ToEntity(this IEnumerable<TemporaryItemDTO<SkillData>> dtos)
    {
        AssertUtils.NotNull(dtos, "dtos");

        List<TemporaryItem<Skill>> result = new List<TemporaryItem<Skill>>();

        foreach (var dto in dtos)
        {
            var remainingTimer = new QuickTimer();
            // The server's remaining time is converted to client time before the timer starts. The
            // item then expires on the client clock.
            remainingTimer.Start(ServerTime.GetClientRemainingTime(dto.RemainingTime));
            TemporaryItem<Skill> item = new TemporaryItem<Skill>(dto.Item.ToEntity(), remainingTimer);
            result.Add(item);
        }

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="AdRewardDTO"/> to the collection of <see cref="AdRewardData"/>.
    /// </summary>
    /// <param name="dtos">The collection of instances of <see cref="AdRewardDTO"/>.</param>
    /// <returns>The collection of <see cref="AdRewardData"/> converted from the given instance of <see cref="AdRewardDTO"/>.</returns>
    public static IEnumerable<AdRewardData> ToEntity(this IEnumerable<AdRewardDTO> dtos)
    {
        AssertUtils.NotNull(dtos, "dtos");

        var result = new List<AdRewardData>();

        foreach (var item in dtos)
        {
            result.Add(new AdRewardData(item.Name, item.NextAvailableAt));
        }

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="ChestProgressDTO"/> to instance of collection <see cref="ChestProviderData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of collection <see cref="ChestProviderData"/> converted from the given instance of <see cref="ChestProgressDTO"/>.</returns>
    public static IEnumerable<ChestProviderData> ToEntity(this ChestProgressDTO dto)
    {
        // ChestProviders is enumerated twice, once to size the list and once to fill it.
        var result = new List<ChestProviderData>(dto.ChestProviders.Count());

        foreach (var item in dto.ChestProviders)
        {
            var converted = item.ToEntity();
            result.Add(converted);
        }

        return result;
    }

    /// <summary>
    /// Converts a specified instance of <see cref="ChestProviderDTO"/> to instance of <see cref="ChestProviderData"/>.
    /// </summary>
    /// <param name="dto">The DTO instance to be mapped to entity format instance.</param>
    /// <returns>The instance of <see cref="ChestProviderData"/> converted from the given instance of <see cref="ChestProviderDTO"/>.</returns>
    public static ChestProviderData ToEntity(this ChestProviderDTO dto)
    {
        // The type checks run in this order and the first match wins. If one provider DTO type
        // derives from another, the derived type has to be tested before its base.
        if (dto is DailyLimitedFreeChestProviderDTO)
        {
            DailyLimitedFreeChestProviderDTO item = (DailyLimitedFreeChestProviderDTO)dto;

            return new DailyLimitedFreeChestProviderData()
            {
                Id = item.Id,
                FreeCollectedToday = item.FreeCollectedToday,
                LastFreeCollectedAt = item.LastFreeCollectedAt,
            };
        }
        else if (dto is LimitedFreeChestProviderDTO)
        {
            LimitedFreeChestProviderDTO item = (LimitedFreeChestProviderDTO)dto;

            return new LimitedFreeChestProviderData()
            {
                Id = item.Id,
                LastFreeCollectedAt = item.LastFreeCollectedAt,
            };
        }
        else if (dto is LimitedPaidChestProviderDTO)
        {
            LimitedPaidChestProviderDTO item = (LimitedPaidChestProviderDTO)dto;

            return new LimitedPaidChestProviderData()
            {
                Id = item.Id,
                LastPurchasedAt = item.LastPurchasedAt
            };
        }

        // An unknown provider type still maps, but only its Id is kept.
        return new ChestProviderData
        {
            Id = dto.Id
        };
    }

    #endregion

    #region Another mapping routines

    /// <summary>
    /// Creates the instance of <see cref="SoldierBattleResultData"/> with data specified by given instances of <see cref="SoldierInfo"/> and <see cref="Wound"/>.
    /// </summary>
    /// <param name="soldierInfo">The instance of <see cref="SoldierInfo"/> with battle results.</param>
    /// <param name="wound">The instance of <see cref="Wound"/> with wound result of soldier after battle end.</param>
    /// <returns>The instance of <see cref="SoldierInfo"/> containing soldier's wound data.</returns>
    public static SoldierBattleResultData CreateSoldierBattleResultData(SoldierInfo soldierInfo, Wound wound)
    {
        AssertUtils.NotNull(soldierInfo, "soldierInfo");
        AssertUtils.NotNull(wound, "wound");

        // The capacity comes from the skill count, and Skills is enumerated twice, once here and
        // once in the loop below.
        List<SkillSlot> skillSlots = new List<SkillSlot>(soldierInfo.Skills.Count());

        foreach (SkillInfo sample in soldierInfo.Skills)
        {
            Skill skill = sample.ToEntity();
            skillSlots.Add(skill.SkillSlot);
        }

        // This Select is deferred. It is materialised by ToArray in the initializer below.
        IEnumerable<Skill> brokenSkills = soldierInfo.BrokenSkills.Select(item => item.ToEntity());

        SoldierBattleResultData data = new SoldierBattleResultData
        {
            Id = soldierInfo.Identity.Id,
            FullName = soldierInfo.FullName,
            Class = soldierInfo.Class,
            Genome = soldierInfo.Genome,
            Level = soldierInfo.StartLevel,
            Experience = soldierInfo.Experience,
            Accuracy = soldierInfo.Accuracy,
            Attack = soldierInfo.Attack,
            Defense = soldierInfo.Defense,
            HealthPoints = soldierInfo.HealthPoints,
            NextTrainingNumber = 0,
            SkillSlots = skillSlots,
            MaxHealth = soldierInfo.MaxHealth,
            ExperienceReward = soldierInfo.ExperienceGained,
            KillsReward = soldierInfo.KillsMade,
            BrokenSkills = brokenSkills.ToArray(),
            Wound = wound,
            WoundName = soldierInfo.FatalWound,
            IsDead = soldierInfo.IsDead
        };

        return data;
    }

    private static void FillRegisterRequestDTO(RegisterRequestDTO registerRequestDto, RegistrationData data)
    {
        AssertUtils.NotNull(registerRequestDto, "registerRequestDto");
        AssertUtils.NotNull(data, "data");

        // Each storage's ConfigVersion is cast to the type the request field expects: text for the
        // game configuration, int for the campaign summary, and long for the other summaries.
        var gameConfigurationVersion = (string)data.GameConfigurationStorage.ConfigVersion;
        var campaignSummaryVersion = (int)data.MissionStorageContainer.CampaignSummaryStorage.ConfigVersion;
        var farmSummaryVersion = (long)data.MissionStorageContainer.FarmSummaryStorage.ConfigVersion;
        var bossesSummaryVersion = (long)data.MissionStorageContainer.BossesSummaryStorage.ConfigVersion;
        long laddersSummaryVersion = data.MissionStorageContainer.LadderSummaryStorage.ConfigVersion;
        long vipSummaryVersion = data.MissionStorageContainer.VipCampaignSummaryStorage.ConfigVersion;

        registerRequestDto.DeviceId = data.DeviceId;
        registerRequestDto.PushWooshHardwareId = data.PushWooshHardwareId;
        registerRequestDto.BundleId = data.BundleId;
        registerRequestDto.ArmyName = data.ArmyName;
        registerRequestDto.Country = data.Country;
        registerRequestDto.ClientConfigVersion = gameConfigurationVersion;
        registerRequestDto.CampaignMissionsVersion = campaignSummaryVersion;
        registerRequestDto.FarmMissionsVersion = farmSummaryVersion;
        registerRequestDto.BossMissionsVersion = bossesSummaryVersion;
        registerRequestDto.LadderMissionVersion = laddersSummaryVersion;
        registerRequestDto.VipCampaignMissionVersion = vipSummaryVersion;
        registerRequestDto.ClientVersion = data.ClientVersion;
    }

    private static void FillLoginRequestDTO(LoginRequestDTO loginRequestDto, LoginData data)
    {
        AssertUtils.NotNull(loginRequestDto, "loginRequestDto");
        AssertUtils.NotNull(data, "data");

        // These casts match those in FillRegisterRequestDTO, and the two methods should be kept in
        // step when a storage's version type changes.
        var gameConfigurationVersion = (string)data.GameConfigurationStorage.ConfigVersion;
        var campaignSummaryVersion = (int)data.MissionStorageContainer.CampaignSummaryStorage.ConfigVersion;
        var farmSummaryVersion = (long)data.MissionStorageContainer.FarmSummaryStorage.ConfigVersion;
        var bossesSummaryVersion = (long)data.MissionStorageContainer.BossesSummaryStorage.ConfigVersion;
        long laddersSummaryVersion = data.MissionStorageContainer.LadderSummaryStorage.ConfigVersion;
        long vipSummaryVersion = data.MissionStorageContainer.VipCampaignSummaryStorage.ConfigVersion;

        loginRequestDto.PushWooshHardwareId = data.PushWooshHardwareId;
        loginRequestDto.DeviceId = data.DeviceId;
        loginRequestDto.ClientConfigVersion = gameConfigurationVersion;
        loginRequestDto.CampaignMissionsVersion = campaignSummaryVersion;
        loginRequestDto.BundleId = data.BundleId;
        loginRequestDto.FarmMissionsVersion = farmSummaryVersion;
        loginRequestDto.BossMissionsVersion = bossesSummaryVersion;
        loginRequestDto.LadderMissionVersion = laddersSummaryVersion;
        loginRequestDto.VipCampaignMissionVersion = vipSummaryVersion;
        loginRequestDto.ClientVersion = data.ClientVersion;
    }

    private static SocialLoginRequestDTO FillSocialLoginRequestDTO(SocialNetworkLoginData data)
    {
        AssertUtils.NotNull(data, "data");

        SocialLoginRequestDTO socialloginRequest;

        // The social login request type follows the login data type. Unsupported types throw here,
        // before any signing happens.
        var oauthLoginData = data as OAuthLoginData;
        if (oauthLoginData != null)
        {
            var oAuthLogin = oauthLoginData;
            socialloginRequest = new OAuthLoginRequestDTO
            {
                ClientAccessToken = oAuthLogin.AccessToken
            };
        }
        else if (data is GameCenterLoginData)
        {
            GameCenterLoginData gameCenterData = (GameCenterLoginData)data;
            socialloginRequest = new GameCenterLoginRequestDTO
            {
                GameCenterSignature = gameCenterData.GameCenterSignature,
                PublicKeyUrl = gameCenterData.PublicKeyUrl,
                Salt = gameCenterData.Salt,
                SignatureTimestamp = gameCenterData.SignatureTimestamp,
            };
        }
        else
        {
            throw new NotSupportedException("Fill Social Login Request DTO does not supported.");
        }

        socialloginRequest.SocialId = data.SocialNetworkId;

        // A null friends list leaves Friends unset rather than sending an empty list.
        if (data.Friends != null)
        {
            IList<string> fr = new List<string>();
            foreach (var item in data.Friends)
            {
                fr.Add(item);
            }

            socialloginRequest.Friends = fr;
        }

        // The common login fields are filled last, onto the social request object itself, so both
        // kinds of login carry the same device and version data.
        FillLoginRequestDTO(socialloginRequest, data);

        return socialloginRequest;
    }

    private static List<SoldierBattleResultData> GetPlayerArmyResult(PlayerBattleDTO battleDto)
    {
        AssertUtils.NotNull(battleDto, "battleDto");

        List<SoldierBattleResultData> resultData = new List<SoldierBattleResultData>();

        BattleInfo battle = battleDto.SimulationInfo.BattleInfo;

        // Only soldiers of the player's own camp are turned into results. The opponent squad is
        // passed to BattleData as it is.
        foreach (SoldierInfo soldier in battle.GetSquad(battleDto.Camp).AllSoldiers)
        {
            // The player's army is matched to each simulated soldier by Id. The soldier's wound
            // comes from the army copy in the server response.
            SoldierDTO dto = battleDto.Player.Army.Soldiers.FirstOrDefault(d => d.Id == soldier.Identity.Id);

            // When the soldier is not in the returned army, it gets no wound, with WoundName.None
            // and a new QuickTimer.
            Wound wound = dto != null ? dto.Wound.ToEntity() : new Wound(WoundName.None, new QuickTimer());

            SoldierBattleResultData battleResult = CreateSoldierBattleResultData(soldier, wound);

            resultData.Add(battleResult);
        }

        return resultData;
    }

    private static MissionSummary ToEntity(this Dranera.PocketTroopers.Communication.DataTransferObjects.MissionSummaryDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        var id = dto.Id;
        var name = dto.Name;
        int level = dto.Level;
        PlayerReward reward = dto.Reward;
        InitMissionCondition initCondition = dto.InitCondition.ToEntity();
        var enemies = new List<MissionEnemySummary>();
        foreach (var enemyDto in dto.Enemies)
        {
            enemies.Add(enemyDto.ToEntity());
        }

        var missionSummary = new MissionSummary(enemies.ToArray(), reward, name, id, level, initCondition);

        return missionSummary;
    }

    private static InitMissionCondition ToEntity(this InitMissionConditionDTO dto)
    {
        var requiredClasses = new List<SoldierClass>();
        var forbiddenClasses = new List<SoldierClass>();

        // A null condition gives empty required and forbidden lists, so InitMissionCondition
        // always gets two lists.
        if (dto != null)
        {
            foreach (var requiredClass in dto.RequiredClasses)
            {
                requiredClasses.Add(requiredClass);
            }

            foreach (var forbiddenClass in dto.ForbiddenClasses)
            {
                forbiddenClasses.Add(forbiddenClass);
            }
        }

        return new InitMissionCondition(requiredClasses, forbiddenClasses);
    }

    private static MissionEnemySummary ToEntity(this MissionEnemySummaryDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        var count = dto.Count;
        // The enemy is mapped as an abstract soldier, so only the shared soldier fields are kept.
        var enemy = dto.Enemy.ToEntity();

        var enemySummary = new MissionEnemySummary(enemy, count);

        return enemySummary;
    }

    /// <summary>
    /// Converts a BossOpponentDTO to BossOpponent entity.
    /// </summary>
    /// <param name="dto">Instance to be mapped to entity.</param>
    /// <returns>BossOpponent.</returns>
    private static BossOpponent ToEntity(this BossOpponentDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        var remainingTimer = dto.Timer;
        // The boss timer is taken from the DTO as it is, and is not converted to client time the
        // way temporary skills are.
        var mission = dto.Mission.ToEntity();

        var bossOpponent = new BossOpponent(mission, remainingTimer);

        return bossOpponent;
    }

    private static LadderOpponent ToEntity(this LadderOpponentDTO dto, ILadderComponent networkComponent)
    {
        AssertUtils.NotNull(dto, "dto");
        AssertUtils.NotNull(networkComponent, "networkComponent");

        var remainingTimer = dto.Timer;
        // Each ladder opponent wraps one mission summary, built with the same mapping as the other
        // mission lists.
        var mission = dto.Mission.ToEntity();
        var ladderId = dto.LadderId;
        int ladderLevel = dto.Level;
        int totalBattlesCount = dto.BattlesCount;
        var ladderName = dto.Name;
        PlayerRank requiredRank = dto.RequiredStartRank;
        TimeSpan visibilityTimeout = dto.VisibilityTimeout;

        var ladderOpponent = new LadderOpponent(ladderId, ladderName, ladderLevel, totalBattlesCount, mission, requiredRank, remainingTimer, networkComponent, visibilityTimeout);

        return ladderOpponent;
    }

    private static AbstractSoldierData ToEntity(this AbstractSoldierDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        AbstractSoldierData result = new AbstractSoldierData();
        // Only the shared soldier fields are filled. Fields specific to SoldierData are left at
        // their defaults.
        result.UpdateAbstractSoldierData(dto);

        return result;
    }

    private static void UpdateAbstractSoldierData(this AbstractSoldierData data, AbstractSoldierDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        data.Id = dto.Id;
        data.FullName = dto.FullName;
        data.Class = dto.Class;
        data.Genome = dto.Genome;
        data.Level = dto.Level;
        data.Accuracy = dto.Accuracy;
        data.Attack = dto.Attack;
        data.Defense = dto.Defense;
        data.HealthPoints = dto.HealthPoints;
        // The skill slots are rebuilt as new entities, and each slot's type follows its DTO's
        // ForActive flag.
        data.SkillSlots = dto.SkillSlots.ToEntities();
    }

    private static PlayerStats ToEntity(this PlayerStatsDTO dto)
    {
        AssertUtils.NotNull(dto, "dto");

        // This uses the same Vk, Facebook, Game Center, Google order as the other identity
        // mappings.
        var identity = new PlayerSocialIdentity(dto.VkId, dto.FacebookId, dto.GameCenterId, dto.GoogleId);

        return new PlayerStats(dto.PlayerId, dto.PlayerName, identity)
        {
            BattlesWon = dto.BattlesWon,
            CampaignMissionId = dto.CampaignMissionId,
            Country = dto.Country,
            GameRating = dto.GameRating,
        };
    }

    #endregion
}
