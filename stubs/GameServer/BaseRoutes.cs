// Stand-in for the game server: the military base's paths (recruitment field, room improvements, strong box).
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// POST /api/army/recruit/{index}, POST /api/players/rookies/generate, PUT /api/players/rookies/synchronize,
    /// PUT /api/players/improvements/{name}/upgrade and PUT /api/players/strongbox/clean. Prices, rewards and
    /// capacities come from the configuration; a request the account can't pay is refused.
    /// </summary>
    public static class BaseRoutes
    {
        /// <summary>How many rookies a new field offers, and how long until the next ones arrive.</summary>
        public const int RookiesCount = 3;
        public static readonly TimeSpan RookiesInterval = TimeSpan.FromHours(4);

        private static readonly Random Random = new Random();

        public static void Register(GameServerHost host)
        {
            host.Routes.Add("POST", "/api/army/recruit/{index}", request => Authorized(host, request, Recruit));
            host.Routes.Add("POST", "/api/players/rookies/generate", request => Authorized(host, request, GenerateRookies));
            host.Routes.Add("PUT", "/api/players/rookies/synchronize", request => Authorized(host, request, SynchronizeRookies));
            host.Routes.Add("PUT", "/api/players/improvements/{name}/upgrade", request => Authorized(host, request, UpgradeImprovement));
            host.Routes.Add("PUT", "/api/players/strongbox/clean", request => Authorized(host, request, CleanStrongBox));
        }

        /// <summary>Runs the handler for the account whose token the request carries; an unknown token is refused.</summary>
        public static ServerResponse Authorized(GameServerHost host, ServerRequest request, Func<ClientConfig, Account, ServerRequest, ServerResponse> handler)
        {
            return host.State.Authorized(request, account => handler(host.State.Configuration.Config, account, request));
        }

        /// <summary>Takes the price from the account's money, or answers why it can't.</summary>
        public static ServerResponse Charge(PlayerDTO player, Money price)
        {
            if (player.Money.Real < price.Real || player.Money.Virtual < price.Virtual)
            {
                return ServerErrors.Internal("Not enough money: " + price.Real + " gold, " + price.Virtual + " cash needed.");
            }

            player.Money = player.Money - price;
            return null;
        }

        private static ServerResponse Recruit(ClientConfig config, Account account, ServerRequest request)
        {
            var player = account.Player;
            var index = int.Parse(request.RouteValues["index"]);
            var rookies = player.RecruitingField.Rookies ?? new Rookie[0];
            var rookie = rookies.FirstOrDefault(r => r.Index == index);
            if (rookie == null)
            {
                return ServerErrors.Internal("No rookie " + index + " on the field.");
            }

            var refused = Charge(player, config.BasicPricesConfig.GetSoldierPrice(rookie, player.Army.Soldiers.Count));
            if (refused != null)
            {
                return refused;
            }

            var soldier = CreateSoldier(config, rookie, player.Army.Soldiers.Select(s => s.Id).DefaultIfEmpty(0).Max() + 1);
            player.Army.Soldiers.Add(soldier);
            player.RecruitingField.Rookies = rookies.Where(r => r != rookie).ToArray();
            return ServerResponse.Ok(new SoldierOperationDTO { Soldier = soldier, Balance = player.Money, SkillPoints = player.SkillPoints });
        }

        private static ServerResponse GenerateRookies(ClientConfig config, Account account, ServerRequest request)
        {
            var refused = Charge(account.Player, config.RecruitingFieldConfig.GenerateRookiesCost);
            return refused ?? NewRookies(config, account.Player);
        }

        /// <summary>New rookies arrive only once the field's countdown has run out.</summary>
        private static ServerResponse SynchronizeRookies(ClientConfig config, Account account, ServerRequest request)
        {
            var field = account.Player.RecruitingField;
            if (field.Timer != null && field.Timer.RemainingTime > TimeSpan.Zero)
            {
                return ServerResponse.Ok(new RecruitingFieldOperationDTO { RecruitingField = field, Balance = account.Player.Money, SkillPoints = account.Player.SkillPoints });
            }

            return NewRookies(config, account.Player);
        }

        private static ServerResponse NewRookies(ClientConfig config, PlayerDTO player)
        {
            var timer = new QuickTimer();
            timer.Start(RookiesInterval);
            var classes = config.RecruitingFieldConfig.InitialClasses;
            player.RecruitingField = new RecruitingFieldDTO
            {
                Rookies = Enumerable.Range(0, RookiesCount).Select(i => CreateRookie(config, i, classes[Random.Next(classes.Count)])).ToArray(),
                Timer = timer,
            };
            return ServerResponse.Ok(new RecruitingFieldOperationDTO { RecruitingField = player.RecruitingField, Balance = player.Money, SkillPoints = player.SkillPoints });
        }

        /// <summary>A first-level rookie of the class, with the class's first-level skill in his first active slot.</summary>
        private static Rookie CreateRookie(ClientConfig config, int index, SoldierClass soldierClass)
        {
            var skill = config.SoldierClassesConfig.First(c => c.SoldierClass == soldierClass).AvailableSkills.First(s => s.SoldierLevelRequired == 1).Skill;
            return new Rookie
            {
                Index = index,
                IsVeteran = false,
                InitialProfile = new SoldierProfile
                {
                    Class = soldierClass,
                    FullName = new FullName { FirstName = "Rookie", LastName = soldierClass + " " + (index + 1) },
                    Genome = new Genome(),
                    InitialStats = new SoldierInitialStats
                    {
                        Experience = 0,
                        HealthPoints = 100,
                        Attack = 10,
                        Defense = 10,
                        Accuracy = 10,
                        InitialSkills = new List<InitialSkillConfig> { new InitialSkillConfig { Skill = skill, Level = 1 } },
                    },
                },
            };
        }

        /// <summary>The soldier a rookie becomes: sixteen empty passive slots, then the active slots, the first ones with his skills.</summary>
        private static SoldierDTO CreateSoldier(ClientConfig config, Rookie rookie, int id)
        {
            var stats = rookie.InitialProfile.InitialStats;
            var slots = Enumerable.Range(0, 16).Select(i => new SkillSlotDTO { Index = i, State = SlotState.Work }).ToList();
            for (var i = 0; i < Constants.SoldierActiveSlotsCount; i++)
            {
                var initial = i < stats.InitialSkills.Count ? stats.InitialSkills[i] : null;
                slots.Add(new SkillSlotDTO
                {
                    Index = Constants.SoldierActiveSlotsStartIndex + i,
                    ForActive = true,
                    State = initial != null ? SlotState.Work : SlotState.Closed,
                    Entity = initial == null ? null : new SkillData
                    {
                        Name = initial.Skill,
                        Value = config.SkillsConfig.First(s => s.Skill == initial.Skill).LevelsConfig.First(l => l.Level == initial.Level).ValueRequired,
                    },
                });
            }

            return new SoldierDTO
            {
                Id = id,
                FullName = rookie.InitialProfile.FullName,
                Class = rookie.InitialProfile.Class,
                Genome = rookie.InitialProfile.Genome,
                Level = 1,
                Experience = stats.Experience,
                Accuracy = stats.Accuracy,
                Attack = stats.Attack,
                Defense = stats.Defense,
                HealthPoints = stats.HealthPoints,
                SkillSlots = slots,
                Status = SoldierStatus.Healthy,
                Wound = new WoundDTO { Name = WoundName.None, Timer = new QuickTimer() },
                Training = new TrainingDTO { Timer = new QuickTimer(), ParametersDistribution = new Dictionary<BaseParameter, int>() },
                FreeTrainingResetsCount = stats.FreeTrainingResetsCount,
            };
        }

        /// <summary>Raises the improvement a level, if the level exists, its required improvement is built and the account can pay.</summary>
        private static ServerResponse UpgradeImprovement(ClientConfig config, Account account, ServerRequest request)
        {
            var name = (RoomImprovementName)int.Parse(request.RouteValues["name"]);
            var improvements = account.Player.MilitaryBase.Rooms.SelectMany(r => r.Improvements).ToList();
            var improvement = improvements.FirstOrDefault(i => i.Name == name);
            var improvementConfig = config.MilitaryBaseConfig.Rooms.SelectMany(r => r.ImprovementsConfig).FirstOrDefault(i => i.Name == name);
            if (improvement == null || improvementConfig == null || improvement.Level >= improvementConfig.MaxLevel)
            {
                return ServerErrors.Internal("Improvement " + name + " can't be upgraded.");
            }

            var level = improvement.Level + 1;
            var required = improvementConfig.GetImprovementRequiredForUpgrade(level);
            if (required.HasValue && improvements.First(i => i.Name == required.Value).Level < improvementConfig.GetImprovementLevelRequiredForUpgrade(level))
            {
                return ServerErrors.Internal("Improvement " + required.Value + " must be upgraded first.");
            }

            var refused = Charge(account.Player, improvementConfig.GetUpgradeCost(level));
            if (refused != null)
            {
                return refused;
            }

            improvement.Level = level;
            if (name == RoomImprovementName.ArsenalLevel)
            {
                var added = improvementConfig.GetParameter(level, RoomImprovementParameterName.Capacity) - improvementConfig.GetParameter(level - 1, RoomImprovementParameterName.Capacity);
                account.Player.Arsenal.FreeSlotsCount += (int)added;
            }

            return ServerResponse.Ok(account.Player);
        }

        /// <summary>Pays out the cash the strong box gathered since its last collect: the day income pro rata, up to the capacity.</summary>
        private static ServerResponse CleanStrongBox(ClientConfig config, Account account, ServerRequest request)
        {
            var player = account.Player;
            var level = player.MilitaryBase.Rooms.SelectMany(r => r.Improvements).First(i => i.Name == RoomImprovementName.StrongBox).Level;
            var strongBoxConfig = config.MilitaryBaseConfig.Rooms.SelectMany(r => r.ImprovementsConfig).First(i => i.Name == RoomImprovementName.StrongBox);
            var now = DateTime.UtcNow;
            var days = (now - player.StrongBox.LastCollect).TotalDays;
            var cash = Math.Min(days * strongBoxConfig.GetParameter(level, RoomImprovementParameterName.DayIncome), strongBoxConfig.GetParameter(level, RoomImprovementParameterName.Capacity));
            player.Money = player.Money + new Money(0, (int)cash);
            player.StrongBox.LastCollect = now;
            return ServerResponse.Ok(new StrongBoxOperationDTO { StrongBox = player.StrongBox, Balance = player.Money, SkillPoints = player.SkillPoints });
        }
    }
}
