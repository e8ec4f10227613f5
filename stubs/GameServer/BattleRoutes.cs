// Stand-in for the game server: the battles' paths (battle reports, defense rewards, revenge opponents, leaving a battle).
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Dranera.PocketTroopers.Common;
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

        public static void Register(GameServerHost host)
        {
            host.Routes.Add("GET", "/api/notifications/battleReports", r => OnAccount(host, r, (a, q) => ServerResponse.Ok(Reports(a).ToArray())));
            host.Routes.Add("PATCH", "/api/battles/defensereward/collect/{battleId}", r => OnAccount(host, r, CollectDefenseReward));
            host.Routes.Add("GET", "/api/players/opponent/{opponentId}", r => OnAccount(host, r, (a, q) => GetOpponent(host.State, q)));
            host.Routes.Add("POST", "/api/battles/leave", r => OnAccount(host, r, Leave));
        }

        /// <summary>The attacks on the account's base, newest last.</summary>
        public static List<BattleReport> Reports(Account account)
        {
            return reports.GetOrCreateValue(account);
        }

        internal static ServerResponse OnAccount(GameServerHost host, ServerRequest request, System.Func<Account, ServerRequest, ServerResponse> handler)
        {
            if (!host.State.TryGetAccountByToken(request.Header(RequestHeaders.Authentication), out var account))
            {
                return ServerErrors.Internal("The request carries no known token.");
            }

            return handler(account, request);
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

        /// <summary>Another account's army as a raid opponent; a shielded one answers RaidOpponentHasShield.</summary>
        private static ServerResponse GetOpponent(ServerState state, ServerRequest request)
        {
            var opponent = state.Accounts.FirstOrDefault(a => a.Player.Id == request.RouteValues["opponentId"]);
            if (opponent == null)
            {
                return ServerErrors.Internal("No player " + request.RouteValues["opponentId"] + ".");
            }

            return ServerResponse.Ok(new RaidOpponentDTO
            {
                Id = opponent.Player.Id,
                Name = opponent.Player.Name,
                GameRating = opponent.Player.GameRating,
                PossibleReward = new PlayerReward(),
                Soldiers = opponent.Player.Army.Soldiers.Where(s => s.IsFighter).ToList(),
            });
        }

        /// <summary>Leaving ends the battle the account is preparing for.</summary>
        private static ServerResponse Leave(Account account, ServerRequest request)
        {
            account.Player.BattlePreparingState = null;
            return ServerResponse.Ok(account.Player);
        }
    }
}
