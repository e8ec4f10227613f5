// Stand-in for the game server: the missions (campaign, farm, bosses, ladders) the login sends, and the paths that start their battles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dranera.PocketTroopers.Common;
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

        public static void Register(GameServerHost host)
        {
        }

        /// <summary>Puts the mission lists into the player's progress where the login's version is not the configuration's.</summary>
        public static void FillMissions(PlayerDTO player, LoginRequestDTO login)
        {
            var missions = Config;
            var version = missions.Version;
            if (player.CampaignProgress != null)
            {
                player.CampaignProgress.MissionsVersion = version;
                player.CampaignProgress.Missions = login.CampaignMissionsVersion != version ? missions.Campaign : null;
            }

            if (player.FarmProgress != null)
            {
                player.FarmProgress.MissionsVersion = version;
                player.FarmProgress.Missions = login.FarmMissionsVersion != version ? missions.Farm : null;
            }

            if (player.BossProgress != null)
            {
                player.BossProgress.MissionsVersion = version;
                player.BossProgress.Missions = login.BossMissionsVersion != version ? missions.Bosses.Select(WithTimer).ToList() : null;
            }

            if (player.LadderProgress != null)
            {
                player.LadderProgress.MissionsVersion = version;
                player.LadderProgress.Missions = login.LadderMissionVersion != version ? missions.Ladders.Select(WithTimer).ToList() : null;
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

            public List<LadderOpponentDTO> Ladders { get; set; } = new List<LadderOpponentDTO>();
        }
    }
}
