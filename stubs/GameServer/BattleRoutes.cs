// Stand-in for the game server: the battles' paths (battle reports, defense rewards, revenge, fighting a wave, leaving a battle).
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// GET /api/notifications/battleReports, PATCH /api/battles/defensereward/collect/{battleId},
    /// GET /api/players/opponent/{opponentId} and POST /api/battles/leave, each on the account whose token
    /// the request carries. The attacks on an account's base are kept beside it as its battle reports.
    /// </summary>
    public static class BattleRoutes
    {
        private static readonly ConditionalWeakTable<Account, List<BattleReport>> reports = new ConditionalWeakTable<Account, List<BattleReport>>();

        private static readonly ConditionalWeakTable<BattleReport, SimulationInfo> battles = new ConditionalWeakTable<BattleReport, SimulationInfo>();

        public static void Register(GameServerHost host)
        {
            host.Routes.Add("GET", "/api/notifications/battleReports", r => OnAccount(host, r, (a, q) => ServerResponse.Ok(Reports(a).ToArray())));
            host.Routes.Add("PATCH", "/api/battles/defensereward/collect/{battleId}", r => OnAccount(host, r, CollectDefenseReward));
            host.Routes.Add("GET", "/api/players/opponent/{opponentId}", r => OnAccount(host, r, (a, q) => GetOpponent(host.State, q)));
            host.Routes.Add("POST", "/api/battles/leave", r => OnAccount(host, r, Leave));
            host.Routes.Add("GET", "/api/battles/replay/{battleId}", r => OnAccount(host, r, Replay));
            host.Routes.Add("POST", "/api/battles/revenge/initiate/{battleId}", r => OnAccount(host, r, (a, q) => InitiateRevenge(host.State, a, q)));
            host.Routes.Add("PUT", "/api/battles/soldier/{soldierId}/heal", r => OnAccount(host, r, (a, q) => Prepare(a, q, s => s.Healing, Heal)));
            host.Routes.Add("PUT", "/api/battles/soldier/{soldierId}/resurrect", r => OnAccount(host, r, (a, q) => Prepare(a, q, s => s.Resurrection, Reanimate)));
            host.Routes.Add("PUT", "/api/battles/target/{soldierId}/airstrike", r => OnAccount(host, r, (a, q) => Prepare(a, q, s => s.AirStrike, SetAirStrike)));
            host.Routes.Add("PUT", "/api/battles/airstrike/reset", r => OnAccount(host, r, (a, q) => Prepare(a, q, s => s.AirStrike, ResetAirStrike)));
            host.Routes.Add("PUT", "/api/battles/healings/refill", r => OnAccount(host, r, (a, q) => Refill(a, s => s.Healing)));
            host.Routes.Add("PUT", "/api/battles/resurrections/refill", r => OnAccount(host, r, (a, q) => Refill(a, s => s.Resurrection)));
            host.Routes.Add("PUT", "/api/battles/airstrike/refill", r => OnAccount(host, r, (a, q) => Refill(a, s => s.AirStrike)));
            foreach (var kind in new[] { "campaign", "farm", "boss", "ladder", "vipcampaign", "revenge", "raid" })
            {
                host.Routes.Add("POST", "/api/battles/" + kind + "/continue", r => OnAccount(host, r, (a, q) => Continue(host.State, a, q)));
            }
        }

        /// <summary>The attacks on the account's base, newest last.</summary>
        public static List<BattleReport> Reports(Account account)
        {
            return reports.GetOrCreateValue(account);
        }

        /// <summary>
        /// The configuration names no battle consumables: the stand-in gives the player's squad one aid kit, one
        /// reanimation and one air strike a battle, each refilled for <see cref="RefillGold"/> gold, and one friend's help.
        /// </summary>
        public static void GiveConsumables(SquadInfo squad)
        {
            squad.Healing = Consumable();
            squad.Resurrection = Consumable();
            squad.AirStrike = Consumable();
            squad.FriendHelp = Consumable();
        }

        /// <summary>The gold a refill of one consumable costs.</summary>
        public const int RefillGold = 5;

        private static BattleConsumableAction Consumable()
        {
            return new BattleConsumableAction { CurrentCount = 1, MaxCount = 1, RefillPrice = new Money(RefillGold, 0) };
        }

        internal static ServerResponse OnAccount(GameServerHost host, ServerRequest request, System.Func<Account, ServerRequest, ServerResponse> handler)
        {
            return host.State.Authorized(request, account => handler(account, request));
        }

        private static ServerResponse CollectDefenseReward(Account account, ServerRequest request)
        {
            var report = Reports(account).FirstOrDefault(r => r.BattleId == request.RouteValues["battleId"]);
            if (report == null || report.IsRewardCollected)
            {
                return ServerErrors.Internal("No uncollected defense reward in battle " + request.RouteValues["battleId"] + ".");
            }

            report.IsRewardCollected = true;
            account.Player.Money += report.DefenseReward;
            return ServerResponse.Ok(new PlayerResourcesDTO { Balance = account.Player.Money, SkillPoints = account.Player.SkillPoints });
        }

        /// <summary>Another account's army as a raid opponent.</summary>
        private static ServerResponse GetOpponent(ServerState state, ServerRequest request)
        {
            var opponent = state.Accounts.FirstOrDefault(a => a.Player.Id == request.RouteValues["opponentId"]);
            if (opponent == null)
            {
                return ServerErrors.Internal("No player " + request.RouteValues["opponentId"] + ".");
            }

            return ServerResponse.Ok(MissionRoutes.RaidOpponent(state, opponent));
        }

        private delegate bool Preparation(SquadInfo squad, BattleConsumableAction consumable, int soldierId);

        /// <summary>Uses a consumable of the player's squad in the battle being prepared, on the path's soldier.</summary>
        private static ServerResponse Prepare(Account account, ServerRequest request, System.Func<SquadInfo, BattleConsumableAction> consumable, Preparation preparation)
        {
            var squad = account.Player.BattlePreparingState?.BattleInfo.AttackerSquad;
            int.TryParse(request.RouteValues.TryGetValue("soldierId", out var id) ? id : "0", out var soldierId);
            if (squad == null || !preparation(squad, consumable(squad), soldierId))
            {
                return ServerErrors.Internal("The consumable can't be used now.");
            }

            return ServerResponse.Ok<object>(null);
        }

        private static bool Heal(SquadInfo squad, BattleConsumableAction healing, int soldierId)
        {
            var soldier = squad.Soldiers.FirstOrDefault(s => s.Identity.Id == soldierId && !s.IsDead && s.Health < s.MaxHealth);
            if (soldier == null || !healing.CanConsume())
            {
                return false;
            }

            healing.CurrentCount--;
            soldier.Health = soldier.MaxHealth;
            return true;
        }

        private static bool Reanimate(SquadInfo squad, BattleConsumableAction resurrection, int soldierId)
        {
            var soldier = squad.Soldiers.FirstOrDefault(s => s.Identity.Id == soldierId && s.IsDead);
            if (soldier == null || !resurrection.CanConsume())
            {
                return false;
            }

            resurrection.CurrentCount--;
            soldier.IsDead = false;
            soldier.Health = soldier.MaxHealth;
            return true;
        }

        /// <summary>Aiming uses the air strike once; aiming it again at another enemy costs nothing more.</summary>
        private static bool SetAirStrike(SquadInfo squad, BattleConsumableAction airStrike, int soldierId)
        {
            if (squad.AirStrikeTarget == null && !airStrike.CanConsume())
            {
                return false;
            }

            airStrike.CurrentCount -= squad.AirStrikeTarget == null ? 1 : 0;
            squad.AirStrikeTarget = new SoldierIdentity(soldierId, Camp.Enemy);
            return true;
        }

        private static bool ResetAirStrike(SquadInfo squad, BattleConsumableAction airStrike, int soldierId)
        {
            airStrike.CurrentCount += squad.AirStrikeTarget != null ? 1 : 0;
            squad.AirStrikeTarget = null;
            return true;
        }

        private static ServerResponse Refill(Account account, System.Func<SquadInfo, BattleConsumableAction> consumable)
        {
            var squad = account.Player.BattlePreparingState?.BattleInfo.AttackerSquad;
            var action = squad == null ? null : consumable(squad);
            if (action == null || !action.CanRefill() || !ArmyRoutes.TryPay(account, action.RefillPrice))
            {
                return ServerErrors.Internal("The consumable can't be refilled.");
            }

            action.CurrentCount = action.MaxCount;
            return ServerResponse.Ok<object>(null);
        }

        /// <summary>A revenge is a battle against the squad of the report's attacker.</summary>
        private static ServerResponse InitiateRevenge(ServerState state, Account account, ServerRequest request)
        {
            var report = Reports(account).FirstOrDefault(r => r.BattleId == request.RouteValues["battleId"]);
            var attacker = report == null ? null : state.Accounts.FirstOrDefault(a => a.Player.Id == report.OpponentId);
            if (attacker == null)
            {
                return ServerErrors.Api(ApiErrorCode.OpponentNotFound, "No attacker in battle " + request.RouteValues["battleId"] + ".");
            }

            return MissionRoutes.StartBattle(state, account, BattleType.BattleReport, BattleLocationName.NewYork, report.BattleId, attacker.Player.Name, Fighters(attacker), new PlayerReward { Money = report.DefenseReward });
        }

        /// <summary>
        /// Fights the wave being prepared. The plainest log: in turn, the first living soldier of each camp fires its rifle
        /// at the other camp's first living soldier, for the shooter's attack in damage, until one camp has fallen.
        /// The attacker's wounded soldiers keep their wounds; the reward (its rating and a VIP subscription too) is paid,
        /// the mission's progress moved on and the win counted for the boss when the last wave is won.
        /// </summary>
        private static ServerResponse Continue(ServerState state, Account account, ServerRequest request)
        {
            var battle = account.Player.BattlePreparingState;
            if (battle == null)
            {
                return ServerErrors.Internal("No battle is being prepared.");
            }

            var info = battle.BattleInfo;
            var log = Fight(info);

            var won = info.DefenderSquad.Soldiers.All(s => s.IsDead);
            var lastWave = !won || battle.WaveIndex + 1 >= battle.WavesCount;
            var reward = won && lastWave ? battle.CurrentReward ?? new PlayerReward() : new PlayerReward();
            account.Player.Money += reward.Money ?? Money.Zero;
            account.Player.SkillPoints += reward.SkillPoints;
            account.Player.GameRating += reward.GameRating;
            account.Player.BattlesWon += won && lastWave ? 1 : 0;
            account.Player.BossProgress.AttacksWonCounter += won && lastWave ? 1 : 0;
            if (won && lastWave)
            {
                Advance(state, account.Player, battle);
            }

            if (!string.IsNullOrEmpty(reward.VipSubscriptionId))
            {
                // A VIP reward runs for its configured time, after any time left of a running subscription.
                var running = account.Player.VipSubscription?.Timer?.IsCompleted == false ? account.Player.VipSubscription.Timer.RemainingTime : System.TimeSpan.Zero;
                var timer = new QuickTimer();
                timer.Start(state.Configuration.Config.VipSubscriptionsConfig.First(s => s.Id == reward.VipSubscriptionId).Duration + running);
                account.Player.VipSubscription = new VipSubscriptionDTO { Id = reward.VipSubscriptionId, Timer = timer };
            }

            account.Player.BattlePreparingState = lastWave ? null : battle;
            if (!lastWave)
            {
                // The next wave: the squad as this one left it, against the same enemies again, whole.
                var next = ServerJson.Deserialize<BattleInfo>(ServerJson.Serialize(info));
                foreach (var enemy in next.DefenderSquad.Soldiers)
                {
                    enemy.IsDead = false;
                    enemy.Health = enemy.MaxHealth;
                }

                battle.WaveIndex++;
                next.WaveIndex = battle.WaveIndex;
                battle.BattleInfo = next;
                battle.PreparingTimer = new QuickTimer();
                battle.PreparingTimer.Start(MissionRoutes.PreparingTime);
            }
            return ServerResponse.Ok(new PlayerBattleDTO
            {
                Id = battle.MissionId,
                Camp = Camp.Attacker,
                SimulationInfo = new SimulationInfo { BattleInfo = info, ActionsLog = log },
                LocationBack = battle.LocationBack,
                Player = account.Player,
                Result = won ? BattleResult.Win : BattleResult.Lose,
                Reward = reward,
                TotalReward = reward,
            });
        }

        /// <summary>
        /// A won campaign mission moves the campaign to the next mission of its list, completed after the last;
        /// a won VIP mission is completed, and its stage with its last mission.
        /// </summary>
        private static void Advance(ServerState state, PlayerDTO player, BattlePreparingStateDTO battle)
        {
            var campaign = player.CampaignProgress;
            var missions = state.Configuration.Config.CampaignsConfig?.FirstOrDefault(c => c.Id == campaign.Name)?.Missions ?? new List<string>();
            var next = missions.IndexOf(battle.MissionId) + 1;
            if (battle.BattleType == BattleType.Campaign)
            {
                campaign.IsCompleted = next == missions.Count;
                campaign.MissionId = campaign.IsCompleted ? campaign.MissionId : missions[next];
            }

            var stage = (player.VipCampaignProgress?.VipCampaigns ?? new List<VipCampaignDTO>()).SelectMany(c => c.Stages)
                .FirstOrDefault(s => s.Missions.Any(m => m.Id == battle.MissionId));
            if (battle.BattleType == BattleType.VipCampaign && stage != null)
            {
                stage.Missions.First(m => m.Id == battle.MissionId).IsCompleted = true;
                stage.CompletedAt = stage.Missions.All(m => m.IsCompleted) ? System.DateTime.UtcNow : stage.CompletedAt;
            }
        }

        /// <summary>
        /// The plainest log: an air strike first kills its target; then in turn the first living soldier of each camp,
        /// the attacker first, fires its rifle at the other camp's first living soldier, for the shooter's attack in damage,
        /// until one camp has fallen. The squads are left as the fight leaves them.
        /// </summary>
        private static List<ActionLog> Fight(BattleInfo info)
        {
            var log = new List<ActionLog>();
            var shooters = new[] { info.AttackerSquad, info.DefenderSquad };
            var struck = info.DefenderSquad.Soldiers.FirstOrDefault(s => s.Identity == info.AttackerSquad.AirStrikeTarget);
            if (struck != null)
            {
                var strike = new DamageLog();
                strike.AddItem(new DamageLogItem(struck.Identity, struck.Health, false) { IsFatal = true });
                log.Add(new ActionLog { Name = ActionName.GrenadeHit, Actor = info.AttackerSquad.Soldiers.First(s => !s.IsDead).Identity, Damage = strike });
                struck.Health = 0;
                struck.IsDead = true;
                info.AttackerSquad.AirStrikeTarget = null;
            }

            for (var turn = 0; info.AttackerSquad.Soldiers.Any(s => !s.IsDead) && info.DefenderSquad.Soldiers.Any(s => !s.IsDead); turn++)
            {
                var shooter = shooters[turn % 2].Soldiers.First(s => !s.IsDead);
                var target = shooters[(turn + 1) % 2].Soldiers.First(s => !s.IsDead);
                var amount = System.Math.Min(target.Health, System.Math.Max(1, shooter.Attack));
                target.Health -= amount;
                target.IsDead = target.Health <= 0;
                shooter.KillsMade += target.IsDead ? 1 : 0;
                var damage = new DamageLog();
                damage.AddItem(new DamageLogItem(target.Identity, amount, false) { IsFatal = target.IsDead, ShotDamages = new List<ShotDamage> { new ShotDamage { Amount = amount, IsFatal = target.IsDead } } });
                log.Add(new ActionLog { Name = ActionName.RifleAttack, Actor = shooter.Identity, Weapon = shooter.StartWeapon, Damage = damage });
            }

            return log;
        }

        /// <summary>
        /// An attack on the account's base by the attacker's squad, fought now against the account's squad; its info
        /// and log are kept with its report for replays.
        /// </summary>
        public static BattleReport Attack(ServerState state, Account attacker, Account account)
        {
            var config = state.Configuration.Config;
            var info = new BattleInfo
            {
                AttackerSquad = MissionRoutes.Squad(config, Camp.Attacker, attacker.Player.Name, Fighters(attacker)),
                DefenderSquad = MissionRoutes.Squad(config, Camp.Enemy, account.Player.Name, Fighters(account)),
            };
            var log = Fight(info);
            var won = info.DefenderSquad.Soldiers.Any(s => !s.IsDead);
            var report = new BattleReport { BattleId = System.Guid.NewGuid().ToString("N"), OpponentId = attacker.Player.Id, OpponentName = attacker.Player.Name, Result = won ? BattleResult.Win : BattleResult.Lose, BattleDate = System.DateTime.UtcNow };
            Reports(account).Add(report);
            battles.Add(report, new SimulationInfo { BattleInfo = info, ActionsLog = log });
            return report;
        }

        /// <summary>A reported battle played again, as it was fought, the account being the defender.</summary>
        private static ServerResponse Replay(Account account, ServerRequest request)
        {
            var report = Reports(account).FirstOrDefault(r => r.BattleId == request.RouteValues["battleId"]);
            if (report == null || !battles.TryGetValue(report, out var battle))
            {
                return ServerErrors.Internal("No battle " + request.RouteValues["battleId"] + ".");
            }

            return ServerResponse.Ok(new PlayerBattleDTO
            {
                Id = report.BattleId,
                Camp = Camp.Enemy,
                SimulationInfo = battle,
                LocationBack = new BattleLocationBack(BattleLocationName.NewYork),
                Player = account.Player,
                Result = report.Result,
                Reward = new PlayerReward(),
                TotalReward = new PlayerReward(),
            });
        }

        private static List<AbstractSoldierDTO> Fighters(Account account)
        {
            return account.Player.Army.Soldiers.Where(s => s.IsFighter).OrderBy(s => s.FightingSquadIndex).Cast<AbstractSoldierDTO>().ToList();
        }

        /// <summary>Leaving ends the battle the account is preparing for.</summary>
        private static ServerResponse Leave(Account account, ServerRequest request)
        {
            account.Player.BattlePreparingState = null;
            return ServerResponse.Ok(account.Player);
        }
    }
}
