// Stand-in for the game server: the missions (campaign, farm, bosses, ladders, VIP campaigns) the login sends, their battles' starts, the PvP opponents and raids, the ladder leaderboard and the VIP stage rewards.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// The mission lists of the client's GameConfiguration.json ("Missions" section). A login whose mission
    /// versions differ from the section's version gets the lists in the player's progress; otherwise the
    /// progress carries none and the client keeps the missions it stored.
    /// </summary>
    public static class MissionRoutes
    {
        /// <summary>How long a boss stays and a ladder runs once the player sees it.</summary>
        public static readonly TimeSpan OpponentTime = TimeSpan.FromDays(1);

        private static readonly Lazy<MissionsConfig> Missions = new Lazy<MissionsConfig>(LoadMissions);

        public static MissionsConfig Config => Missions.Value;

        /// <summary>Where the missions' battles (of several waves) are fought.</summary>
        public const BattleLocationName MissionLocation = BattleLocationName.MultiwaveDesert;

        /// <summary>The time the player has to prepare a wave before it starts by itself.</summary>
        public static readonly TimeSpan PreparingTime = TimeSpan.FromMinutes(1);

        public static void Register(GameServerHost host)
        {
            host.Routes.Add("POST", "/api/battles/campaign/initiate", r => ArmyRoutes.OnAccount(host, r, InitiateCampaign));
            host.Routes.Add("POST", "/api/battles/farm/initiate/{missionId}", r => ArmyRoutes.OnAccount(host, r, (s, a, q) => Initiate(s, a, BattleType.Farm, Find(Config.Farm, q))));
            host.Routes.Add("PATCH", "/api/battles/farm/synchronize", r => ArmyRoutes.OnAccount(host, r, SynchronizeFarm));
            host.Routes.Add("POST", "/api/battles/boss/initiate/{missionId}", r => ArmyRoutes.OnAccount(host, r, (s, a, q) => Initiate(s, a, BattleType.Bosses, Find(Config.Bosses.Select(b => b.Mission), q))));
            host.Routes.Add("POST", "/api/battles/ladder/initiate/{missionId}", r => ArmyRoutes.OnAccount(host, r, (s, a, q) => Initiate(s, a, BattleType.Ladder, Config.Ladders.FirstOrDefault(l => l.LadderId == q.RouteValues["missionId"])?.Mission)));
            host.Routes.Add("POST", "/api/battles/vipcampaign/initiate/{missionId}", r => ArmyRoutes.OnAccount(host, r, InitiateVipCampaign));
            host.Routes.Add("GET", "/api/leaderboards/ladder/{ladderId}", r => ArmyRoutes.OnAccount(host, r, GetLadderLeaderboard));
            host.Routes.Add("PUT", "/api/battles/vipcampaign/{vipCampaignId}/collect/{stageId}", r => ArmyRoutes.OnAccount(host, r, CollectVipStageReward));
            host.Routes.Add("GET", "/api/battles/raid/opponents", r => ArmyRoutes.OnAccount(host, r, GetRaidOpponents));
            host.Routes.Add("PUT", "/api/battles/raid/opponents/{opponentId}/reroll", r => ArmyRoutes.OnAccount(host, r, RerollRaidOpponent));
            host.Routes.Add("POST", "/api/battles/raid/initiate/{opponentId}/{location}", r => ArmyRoutes.OnAccount(host, r, InitiateRaid));
        }


        private static MissionSummaryDTO Find(IEnumerable<MissionSummaryDTO> missions, ServerRequest request)
        {
            return missions.FirstOrDefault(m => m.Id == request.RouteValues["missionId"]);
        }

        /// <summary>The farm's progress; its missions when the client's version is not the configuration's.</summary>
        private static ServerResponse SynchronizeFarm(ServerState state, Account account, ServerRequest request)
        {
            long.TryParse(request.QueryValue("missionsVersion"), out var clientVersion);
            var progress = account.Player.FarmProgress;
            return ServerResponse.Ok(new FarmProgressDTO
            {
                Timer = progress.Timer,
                MissionsVersion = Config.Version,
                Missions = clientVersion != Config.Version ? Config.Farm : null,
            });
        }

        /// <summary>The campaign's battle is always its current mission.</summary>
        private static ServerResponse InitiateCampaign(ServerState state, Account account, ServerRequest request)
        {
            var progress = account.Player.CampaignProgress;
            if (progress == null || progress.IsCompleted)
            {
                return ServerErrors.Internal("The campaign has no mission left.");
            }

            return Initiate(state, account, BattleType.Campaign, Config.Campaign.FirstOrDefault(m => m.Id == progress.MissionId));
        }

        /// <summary>Starts the mission's battle: the player's squad against the mission's enemies, in one wave.</summary>
        private static ServerResponse Initiate(ServerState state, Account account, BattleType battleType, MissionSummaryDTO mission)
        {
            if (mission == null)
            {
                return ServerErrors.Internal("No such mission.");
            }

            var enemies = new List<AbstractSoldierDTO>();
            foreach (var enemy in mission.Enemies ?? new List<MissionEnemySummaryDTO>())
            {
                for (var i = 0; i < enemy.Count; i++)
                {
                    enemies.Add(enemy.Enemy);
                }
            }

            return StartBattle(state, account, battleType, MissionLocation, mission.Id, mission.Name, enemies, mission.Reward);
        }

        internal static ServerResponse StartBattle(ServerState state, Account account, BattleType battleType, BattleLocationName location, string missionId, string enemyName, List<AbstractSoldierDTO> enemies, PlayerReward reward)
        {
            var fighters = account.Player.Army.Soldiers.Where(s => s.IsFighter).OrderBy(s => s.FightingSquadIndex).ToList();
            if (fighters.Count == 0)
            {
                return ServerErrors.Internal("The squad has no fighters.");
            }

            if (account.Player.BattlePreparingState != null)
            {
                return ServerErrors.Internal("A battle is already going on.");
            }

            var config = state.Configuration.Config;
            var timer = new QuickTimer();
            timer.Start(PreparingTime);
            var battle = new BattlePreparingStateDTO
            {
                BattleType = battleType,
                LocationBack = new BattleLocationBack(location),
                BattleInfo = new BattleInfo
                {
                    AttackerSquad = Squad(config, Camp.Attacker, account.Player.Name, fighters.Cast<AbstractSoldierDTO>().ToList()),
                    DefenderSquad = Squad(config, Camp.Enemy, enemyName, enemies),
                    WaveIndex = 0,
                },
                PreparingTimer = timer,
                WaveIndex = 0,
                WavesCount = 1,
                CurrentReward = reward,
                MissionId = missionId,
            };
            BattleRoutes.GiveConsumables(battle.BattleInfo.AttackerSquad);
            account.Player.BattlePreparingState = battle;
            return ServerResponse.Ok(battle);
        }

        /// <summary>
        /// The ladder's participants: the players whose rank the ladder admits, at the ladder's level,
        /// with no ladder battle fought yet (their fights are the battle flow's), best rating first.
        /// </summary>
        private static ServerResponse GetLadderLeaderboard(ServerState state, Account account, ServerRequest request)
        {
            var ladder = Config.Ladders.FirstOrDefault(l => l.LadderId == request.RouteValues["ladderId"]);
            if (ladder == null)
            {
                return ServerErrors.Internal("No ladder " + request.RouteValues["ladderId"] + ".");
            }

            var participants = state.Accounts.Where(a => RankOf(state, a.Player) >= ladder.RequiredStartRank).OrderByDescending(a => a.Player.GameRating);
            return ServerResponse.Ok(new LadderLeaderboard
            {
                Rank = RankOf(state, account.Player),
                LadderRewardGroups = ladder.RewardGroups,
                Leaderboard = participants.Select(a => new LadderParticipantStats
                {
                    PlayerId = a.Player.Id,
                    PlayerName = a.Player.Name,
                    LadderLevel = ladder.Level,
                    LadderBattlesCount = 0,
                }).ToList(),
            });
        }

        private static PlayerRank RankOf(ServerState state, PlayerDTO player)
        {
            var rank = state.Configuration.Config.RanksConfig?.LastOrDefault(r => r.GameRating <= player.GameRating);
            return rank?.Rank ?? default(PlayerRank);
        }

        /// <summary>Pays a completed VIP stage's reward once.</summary>
        private static ServerResponse CollectVipStageReward(ServerState state, Account account, ServerRequest request)
        {
            var player = account.Player;
            var stage = (player.VipCampaignProgress?.VipCampaigns ?? new List<VipCampaignDTO>())
                .Where(c => c.Id == request.RouteValues["vipCampaignId"])
                .SelectMany(c => c.Stages).FirstOrDefault(s => s.Id == request.RouteValues["stageId"]);
            var completed = stage != null && (stage.CompletedAt.HasValue || (stage.Missions.Count > 0 && stage.Missions.All(m => m.IsCompleted)));
            if (!completed || stage.IsRewardCollected)
            {
                return ServerErrors.Internal("The stage's reward can't be collected.");
            }

            stage.IsRewardCollected = true;
            player.Money += stage.Reward.Money ?? Money.Zero;
            player.SkillPoints += stage.Reward.SkillPoints;
            player.GameRating += stage.Reward.GameRating;
            return ServerResponse.Ok(new CollectRewardOperationDTO
            {
                Balance = player.Money,
                SkillPoints = player.SkillPoints,
                Rewards = new List<PlayerReward> { stage.Reward },
                Arsenal = player.Arsenal,
                VipSubscription = null,
            });
        }

        /// <summary>A VIP mission of a stage the player has opened and not won yet.</summary>
        private static ServerResponse InitiateVipCampaign(ServerState state, Account account, ServerRequest request)
        {
            var missionId = request.RouteValues["missionId"];
            var open = (account.Player.VipCampaignProgress?.VipCampaigns ?? new List<VipCampaignDTO>())
                .SelectMany(c => c.Stages).SelectMany(s => s.Missions).Any(m => m.Id == missionId && !m.IsCompleted);
            if (!open)
            {
                return ServerErrors.Internal("The VIP mission " + missionId + " is not open.");
            }

            return Initiate(state, account, BattleType.VipCampaign, Config.VipCampaignMissions.FirstOrDefault(m => m.Id == missionId));
        }

        /// <summary>
        /// Once the campaign has passed its VIP unlock mission, a player without VIP campaigns gets the
        /// configuration's, their first stage open; the VIP missions' summaries go as the others do.
        /// </summary>
        private static void FillVipCampaigns(ServerState state, PlayerDTO player, long clientVersion)
        {
            var progress = player.VipCampaignProgress;
            if (progress == null)
            {
                return;
            }

            var campaign = state.Configuration.Config.CampaignsConfig?.FirstOrDefault(c => c.Id == player.CampaignProgress?.Name);
            var missions = campaign?.Missions?.ToList() ?? new List<string>();
            var unlocked = campaign != null && (player.CampaignProgress.IsCompleted
                || missions.IndexOf(player.CampaignProgress.MissionId) > missions.IndexOf(campaign.UnlockVipCampaignMissionId));
            if (unlocked && (progress.VipCampaigns == null || progress.VipCampaigns.Count == 0))
            {
                OpenVipCampaigns(progress);
            }

            progress.IsInitialized = unlocked;
            progress.Count = progress.VipCampaigns?.Count ?? 0;
            progress.MissionsVersion = Config.Version;
            progress.Missions = clientVersion != Config.Version ? Config.VipCampaignMissions : null;
        }

        /// <summary>Gives the player the configuration's VIP campaigns, the first stage of each open and nothing won.</summary>
        public static void OpenVipCampaigns(VipCampaignProgressDTO progress)
        {
            progress.VipCampaigns = Config.VipCampaigns.Select(c => new VipCampaignDTO
            {
                Id = c.Id,
                BonusVipSubscriptionId = c.BonusVipSubscriptionId,
                Stages = c.Stages.Select((s, i) => new VipCampaignStageDTO
                {
                    Id = s.Id,
                    Missions = i == 0 ? s.MissionIds.Select(id => new VipCampaignMissionDTO { Id = id }).ToList() : new List<VipCampaignMissionDTO>(),
                    MissionsCount = s.MissionIds.Count,
                    Reward = s.Reward,
                }).ToList(),
            }).ToList();
        }

        /// <summary>A squad as the battle starts: every soldier at full health, each camp's soldiers numbered from 1.</summary>
        internal static SquadInfo Squad(ClientConfig config, Camp camp, string name, List<AbstractSoldierDTO> soldiers)
        {
            var squad = new SquadInfo
            {
                Camp = camp,
                Name = name,
                Healing = NoConsumable(),
                Resurrection = NoConsumable(),
                AirStrike = NoConsumable(),
                FriendHelp = NoConsumable(),
            };
            for (var i = 0; i < soldiers.Count; i++)
            {
                var soldier = soldiers[i];
                var health = soldier.HealthPoints * (config.ArmyConfig?.HealthPerHealthPoint ?? 1);
                squad.Soldiers.Add(new SoldierInfo(new SoldierIdentity(camp == Camp.Attacker ? soldier.Id : i + 1, camp))
                {
                    FullName = soldier.FullName,
                    Class = soldier.Class,
                    Genome = soldier.Genome,
                    StartLevel = soldier.Level,
                    HealthPoints = soldier.HealthPoints,
                    Attack = soldier.Attack,
                    Defense = soldier.Defense,
                    Accuracy = soldier.Accuracy,
                    MaxHealth = health,
                    Health = health,
                    Skills = new List<SkillInfo>(),
                    BrokenSkills = new List<SkillData>(),
                    SkillRewards = new List<SkillData>(),
                    MoneyBonus = Money.Zero,
                });
            }

            return squad;
        }

        private static BattleConsumableAction NoConsumable()
        {
            return new BattleConsumableAction { CurrentCount = 0, MaxCount = 0, RefillPrice = Money.Zero };
        }

        /// <summary>The other players with a squad, as many as the raid progress keeps.</summary>
        private static ServerResponse GetRaidOpponents(ServerState state, Account account, ServerRequest request)
        {
            var opponents = state.Accounts.Where(a => a != account && a.Player.Army.Soldiers.Any(s => s.IsFighter)).Take(RaidOpponentsCount).ToList();
            if (opponents.Count == 0)
            {
                return ServerErrors.Api(ApiErrorCode.OpponentNotFound, "No other player has a squad.");
            }

            account.Player.RaidProgress.Opponents = opponents.Select(a => a.Player.Id).ToList();
            return ServerResponse.Ok(opponents.Select(a => RaidOpponent(state, a)).ToArray());
        }

        /// <summary>Swaps the opponent for another player with a squad who is not in the list yet.</summary>
        private static ServerResponse RerollRaidOpponent(ServerState state, Account account, ServerRequest request)
        {
            var list = account.Player.RaidProgress.Opponents;
            var index = list.IndexOf(request.RouteValues["opponentId"]);
            var next = state.Accounts.FirstOrDefault(a => a != account && !list.Contains(a.Player.Id) && a.Player.Army.Soldiers.Any(s => s.IsFighter));
            if (index < 0 || next == null)
            {
                return ServerErrors.Api(ApiErrorCode.OpponentNotFound, "No other opponent.");
            }

            list[index] = next.Player.Id;
            return ServerResponse.Ok(RaidOpponent(state, next));
        }

        private static ServerResponse InitiateRaid(ServerState state, Account account, ServerRequest request)
        {
            var opponentId = request.RouteValues["opponentId"];
            var opponent = state.Accounts.FirstOrDefault(a => a.Player.Id == opponentId && account.Player.RaidProgress.Opponents.Contains(opponentId));
            if (opponent == null || !int.TryParse(request.RouteValues["location"], out var location))
            {
                return ServerErrors.Api(ApiErrorCode.OpponentNotFound, "No opponent " + opponentId + ".");
            }

            var fighters = opponent.Player.Army.Soldiers.Where(s => s.IsFighter).OrderBy(s => s.FightingSquadIndex).Cast<AbstractSoldierDTO>().ToList();
            return StartBattle(state, account, BattleType.Arena, (BattleLocationName)location, null, opponent.Player.Name, fighters, RaidReward(state, opponent));
        }

        /// <summary>How many opponents the battle map shows at once.</summary>
        public const int RaidOpponentsCount = 3;

        internal static RaidOpponentDTO RaidOpponent(ServerState state, Account opponent)
        {
            return new RaidOpponentDTO
            {
                Id = opponent.Player.Id,
                Name = opponent.Player.Name,
                GameRating = opponent.Player.GameRating,
                PossibleReward = RaidReward(state, opponent),
                RerollRemainingTime = TimeSpan.Zero,
                Soldiers = opponent.Player.Army.Soldiers.Where(s => s.IsFighter).ToList(),
            };
        }

        /// <summary>The reward base of the opponent's rank, as the ranks' configuration gives it.</summary>
        private static PlayerReward RaidReward(ServerState state, Account opponent)
        {
            var rank = state.Configuration.Config.RanksConfig?.LastOrDefault(r => r.GameRating <= opponent.Player.GameRating);
            return new PlayerReward { Money = rank?.MoneyRewardBase ?? Money.Zero };
        }

        /// <summary>Puts the mission lists into the player's progress where the login's version is not the configuration's.</summary>
        public static void FillMissions(ServerState state, PlayerDTO player, LoginRequestDTO login)
        {
            FillMissions(player, login.CampaignMissionsVersion, login.FarmMissionsVersion, login.BossMissionsVersion, login.LadderMissionVersion);
            FillVipCampaigns(state, player, login.VipCampaignMissionVersion);
        }

        /// <summary>The same for a registration.</summary>
        public static void FillMissions(ServerState state, PlayerDTO player, RegisterRequestDTO registration)
        {
            FillMissions(player, registration.CampaignMissionsVersion, registration.FarmMissionsVersion, registration.BossMissionsVersion, registration.LadderMissionVersion);
            FillVipCampaigns(state, player, registration.VipCampaignMissionVersion);
        }

        private static void FillMissions(PlayerDTO player, long campaignVersion, long farmVersion, long bossVersion, long ladderVersion)
        {
            var missions = Config;
            var version = missions.Version;
            if (player.CampaignProgress != null)
            {
                player.CampaignProgress.MissionsVersion = version;
                player.CampaignProgress.Missions = campaignVersion != version ? missions.Campaign : null;
            }

            if (player.FarmProgress != null)
            {
                player.FarmProgress.MissionsVersion = version;
                player.FarmProgress.Missions = farmVersion != version ? missions.Farm : null;
            }

            if (player.BossProgress != null)
            {
                player.BossProgress.MissionsVersion = version;
                player.BossProgress.Missions = bossVersion != version ? missions.Bosses.Select(WithTimer).ToList() : null;
            }

            if (player.LadderProgress != null)
            {
                player.LadderProgress.MissionsVersion = version;
                player.LadderProgress.Missions = ladderVersion != version ? missions.Ladders.Select(WithTimer).ToList() : null;
            }
        }

        private static BossOpponentDTO WithTimer(BossOpponentDTO boss)
        {
            return new BossOpponentDTO { Mission = boss.Mission, Timer = boss.Timer ?? RunningTimer() };
        }

        private static LadderOpponentDTO WithTimer(LadderOpponentDTO ladder)
        {
            return new LadderOpponentDTO
            {
                LadderId = ladder.LadderId,
                Name = ladder.Name,
                Level = ladder.Level,
                BattlesCount = ladder.BattlesCount,
                Mission = ladder.Mission,
                RequiredStartRank = ladder.RequiredStartRank,
                Timer = ladder.Timer ?? RunningTimer(),
                VisibilityTimeout = ladder.VisibilityTimeout,
            };
        }

        private static QuickTimer RunningTimer()
        {
            var timer = new QuickTimer();
            timer.Start(OpponentTime);
            return timer;
        }

        private static MissionsConfig LoadMissions()
        {
            var path = Path.Combine(AppContext.BaseDirectory, GameConfiguration.RelativePath);
            return ServerJson.Deserialize<MissionsFile>(File.ReadAllText(path)).Missions ?? new MissionsConfig();
        }

        /// <summary>The configuration file as far as its missions go.</summary>
        private sealed class MissionsFile
        {
            public MissionsConfig Missions { get; set; }
        }

        /// <summary>The "Missions" section of the configuration.</summary>
        public sealed class MissionsConfig
        {
            public long Version { get; set; }

            public List<MissionSummaryDTO> Campaign { get; set; } = new List<MissionSummaryDTO>();

            public List<MissionSummaryDTO> Farm { get; set; } = new List<MissionSummaryDTO>();

            public List<BossOpponentDTO> Bosses { get; set; } = new List<BossOpponentDTO>();

            public List<LadderConfig> Ladders { get; set; } = new List<LadderConfig>();

            public List<MissionSummaryDTO> VipCampaignMissions { get; set; } = new List<MissionSummaryDTO>();

            public List<VipCampaignConfig> VipCampaigns { get; set; } = new List<VipCampaignConfig>();
        }

        /// <summary>A ladder as the players see it, and the rewards of its places (a group's reward goes down to its place).</summary>
        public sealed class LadderConfig : LadderOpponentDTO
        {
            public Dictionary<int, PlayerReward> RewardGroups { get; set; } = new Dictionary<int, PlayerReward>();
        }

        /// <summary>A VIP campaign: its stages, each with its missions' ids and its reward.</summary>
        public sealed class VipCampaignConfig
        {
            public string Id { get; set; }

            public string BonusVipSubscriptionId { get; set; }

            public List<VipStageConfig> Stages { get; set; } = new List<VipStageConfig>();
        }

        public sealed class VipStageConfig
        {
            public string Id { get; set; }

            public List<string> MissionIds { get; set; } = new List<string>();

            public PlayerReward Reward { get; set; }
        }
    }
}
