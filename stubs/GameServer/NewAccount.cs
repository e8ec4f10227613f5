// Stand-in for the game server: makes a registering device's account from the game configuration the client ships.
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// A new player's state. Rooms and their improvement levels, the first campaign mission, the arsenal's
    /// size, the chest providers and the ad rewards come from the configuration; the army starts empty
    /// and every progress starts at its beginning. Mission lists are not sent (null), so the client keeps
    /// the missions it has.
    /// </summary>
    public static class NewAccount
    {
        /// <summary>
        /// The money a new army starts with (gold, cash). The client's configuration carries prices but no
        /// start balance, so this is the stand-in's own value.
        /// </summary>
        public static readonly Money StartMoney = new Money(50, 1000);

        public static Account Create(RegisterRequestDTO request, ClientConfig config)
        {
            var now = DateTime.UtcNow;
            var rooms = CreateRooms(config);
            var player = new PlayerDTO
            {
                Id = NewId(),
                AuthToken = NewId(),
                Name = request.ArmyName,
                Country = request.Country,
                RegistrationDate = now,
                Money = StartMoney,
                SkillPoints = 0,
                GoldMultiplier = 1,
                TutorialProgress = new List<string>(),
                Army = new ArmyDTO { Soldiers = new List<SoldierDTO>() },
                Arsenal = new ArsenalDTO
                {
                    FreeSlotsCount = GetCapacity(config, RoomName.Headquarters, RoomImprovementName.ArsenalLevel, rooms),
                    OccupiedSlots = new List<SkillSlotDTO>(),
                    TemporarySkills = new List<TemporaryItemDTO<SkillData>>(),
                },
                RecruitingField = new RecruitingFieldDTO { Rookies = new Rookie[0], Timer = CompletedTimer() },
                MilitaryBase = new MilitaryBaseDTO { Rooms = rooms },
                StrongBox = new StrongBoxDTO { LastCollect = now },
                BattlePreparingState = null,
                CampaignProgress = CreateCampaignProgress(config),
                FarmProgress = new FarmProgressDTO { Timer = CompletedTimer() },
                BossProgress = new BossProgressDTO(),
                LadderProgress = new LadderProgressDTO(),
                VipCampaignProgress = new VipCampaignProgressDTO { VipCampaigns = new List<VipCampaignDTO>() },
                RaidProgress = new RaidProgressDTO { Timer = CompletedTimer(), Opponents = new List<string>() },
                SocialConnections = new SocialConnectionsDTO(),
                VipSubscription = null,
                AdRewards = new AdRewardsDTO { Rewards = CreateAdRewards(config, now) },
                Inventory = new InventoryDTO { SlotItems = new List<InventorySlotItemDTO>() },
                ChestProgress = new ChestProgressDTO { ChestProviders = CreateChestProviders(config) },
                PromotedPacks = new PromotedPacksDTO(),
            };

            return new Account(request.DeviceId, player);
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>A timer that has run out, so whatever waits on it is available at once.</summary>
        private static QuickTimer CompletedTimer()
        {
            var timer = new QuickTimer();
            timer.Start(TimeSpan.Zero);
            return timer;
        }

        private static List<RoomDTO> CreateRooms(ClientConfig config)
        {
            var roomConfigs = config.MilitaryBaseConfig?.Rooms ?? new List<RoomConfig>();
            return roomConfigs.Select(room => new RoomDTO
            {
                Name = room.Name,
                Improvements = (room.ImprovementsConfig ?? new List<RoomImprovementConfig>())
                    .Select(improvement => new RoomImprovementDTO { Name = improvement.Name, Level = improvement.InitialLevel })
                    .ToList(),
            }).ToList();
        }

        /// <summary>A room improvement's capacity as the client reads it: its first parameter at its level (the arsenal's slots: ArsenalLevel's).</summary>
        private static int GetCapacity(ClientConfig config, RoomName roomName, RoomImprovementName improvementName, List<RoomDTO> rooms)
        {
            var room = rooms.FirstOrDefault(r => r.Name == roomName);
            var level = room?.Improvements.FirstOrDefault(i => i.Name == improvementName)?.Level;
            var improvementConfig = config.MilitaryBaseConfig?.Rooms?
                .FirstOrDefault(r => r.Name == roomName)?.ImprovementsConfig?
                .FirstOrDefault(i => i.Name == improvementName);
            var parameter = improvementConfig?.Parameters?.FirstOrDefault();
            return level.HasValue && parameter != null ? (int)parameter.GetValue(level.Value) : 0;
        }

        private static CampaignProgressDTO CreateCampaignProgress(ClientConfig config)
        {
            var campaign = config.CampaignsConfig?.FirstOrDefault();
            return new CampaignProgressDTO
            {
                Name = campaign?.Id,
                IsCompleted = false,
                MissionId = campaign?.Missions?.FirstOrDefault(),
            };
        }

        private static List<AdRewardDTO> CreateAdRewards(ClientConfig config, DateTime now)
        {
            return (config.AdRewardsConfig ?? new List<AdRewardConfig>())
                .Select(reward => new AdRewardDTO { Name = reward.Name, NextAvailableAt = now })
                .ToList();
        }

        /// <summary>
        /// One provider per configured one, of the kind its limits say: a daily limit of free chests, a
        /// timeout between free chests, an interval between paid chests, or none of these.
        /// </summary>
        private static List<ChestProviderDTO> CreateChestProviders(ClientConfig config)
        {
            var providers = new List<ChestProviderDTO>();
            foreach (var provider in config.ChestProvidersConfig ?? new List<ChestProviderConfig>())
            {
                if (provider.DailyLimitForFreeChest > 0)
                {
                    providers.Add(new DailyLimitedFreeChestProviderDTO { Id = provider.Id, LastFreeCollectedAt = DateTime.MinValue });
                }
                else if (provider.LimitedFreeChestPaidTimeout > TimeSpan.Zero)
                {
                    providers.Add(new LimitedFreeChestProviderDTO { Id = provider.Id, LastFreeCollectedAt = DateTime.MinValue });
                }
                else if (provider.LimitedPaidChestAvailabilityInterval > TimeSpan.Zero)
                {
                    providers.Add(new LimitedPaidChestProviderDTO { Id = provider.Id, LastPurchasedAt = DateTime.MinValue });
                }
                else
                {
                    providers.Add(new ChestProviderDTO { Id = provider.Id });
                }
            }

            return providers;
        }
    }
}
