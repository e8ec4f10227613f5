// Stand-in for the game server: the friends' soldiers offered as reinforcement in a battle.
using System.Linq;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// GET /api/battles/friends/soldiershelp?requiredConnections={codes} answers the first soldier of each account
    /// that is the player's friend on one of the networks of the codes (SocialConnectionName); PUT /api/battles/friends/soldierhelp/{friendId}/{soldierId}
    /// adds that soldier to the squad of the battle being prepared and answers him as the battle knows him.
    /// </summary>
    public static class FriendHelpRoutes
    {
        public static void Register(GameServerHost host)
        {
            host.Routes.Add("GET", "/api/battles/friends/soldiershelp", r => BattleRoutes.OnAccount(host, r, (a, q) => ServerResponse.Ok(Offers(host.State, a, q))));
            host.Routes.Add("PUT", "/api/battles/friends/soldierhelp/{friendId}/{soldierId}", r => BattleRoutes.OnAccount(host, r, (a, q) => UseHelp(host.State, a, q)));
        }

        private static FriendSoldierHelpDTO[] Offers(ServerState state, Account account, ServerRequest request)
        {
            var codes = (request.QueryValue("requiredConnections") ?? string.Empty).Split(',');
            var networks = SocialRoutes.Networks.Where((network, i) => codes.Contains((i + 1).ToString()));
            return SocialRoutes.Friends(state, account, networks)
                .Where(p => p.Army.Soldiers.Count > 0)
                .Select(p => new FriendSoldierHelpDTO
                {
                    FriendId = p.Id,
                    FriendVkId = p.SocialConnections.Vk?.InternalId,
                    FriendFacebookId = p.SocialConnections.Facebook?.InternalId,
                    FriendGameCenterId = p.SocialConnections.GameCenter?.InternalId,
                    FriendGoogleId = p.SocialConnections.Google?.InternalId,
                    FriendSoldier = p.Army.Soldiers[0],
                })
                .ToArray();
        }

        private static ServerResponse UseHelp(ServerState state, Account account, ServerRequest request)
        {
            var friend = state.Accounts.FirstOrDefault(a => a.Player.Id == request.RouteValues["friendId"]);
            var soldier = friend?.Player.Army.Soldiers.FirstOrDefault(s => s.Id.ToString() == request.RouteValues["soldierId"]);
            var squad = account.Player.BattlePreparingState?.BattleInfo.AttackerSquad;
            if (soldier == null || squad == null)
            {
                return ServerErrors.Internal("No battle is being prepared, or the friend offers no such soldier.");
            }

            // The friend's soldier takes the squad's next free number.
            var helper = ServerJson.Deserialize<SoldierDTO>(ServerJson.Serialize(soldier));
            helper.Id = squad.Soldiers.Select(s => s.Identity.Id).DefaultIfEmpty(0).Max() + 1;
            var info = MissionRoutes.Squad(state.Configuration.Config, Camp.Attacker, squad.Name, new System.Collections.Generic.List<AbstractSoldierDTO> { helper }).Soldiers[0];
            squad.Soldiers.Add(info);
            return ServerResponse.Ok(info);
        }
    }
}
