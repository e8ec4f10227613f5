// Stand-in for the game server: the friends' soldiers offered as reinforcement in a battle.
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// GET /api/battles/friends/soldiershelp?requiredConnections={codes} answers, when VK (code 1) is among the codes,
    /// the first soldier of each account whose VK id is among the player's friends; PUT /api/battles/friends/soldierhelp/{friendId}/{soldierId}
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
            var friends = SocialAccount.Of(account).Friends;
            return state.Accounts
                .Where(a => codes.Contains(((int)SocialConnectionName.Vk).ToString()) && a.Player.SocialConnections?.Vk != null && friends.Contains(a.Player.SocialConnections.Vk.InternalId))
                .Where(a => a.Player.Army.Soldiers.Count > 0)
                .Select(a => new FriendSoldierHelpDTO { FriendId = a.Player.Id, FriendVkId = a.Player.SocialConnections.Vk.InternalId, FriendSoldier = a.Player.Army.Soldiers[0] })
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
