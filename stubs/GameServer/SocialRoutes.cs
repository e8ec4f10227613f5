// Stand-in for the game server: the inbox, leaderboards, friends, social network, rename and reset paths.
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// Inbox (GET /api/notifications/inbox, PUT .../{id}/collect, PUT .../collectAll), leaderboards,
    /// friends' stats and armies, logging in with, connecting and relinking a social network's account (vk, facebook,
    /// gamecenter, google), joining a VK or Facebook group, validating and changing the army's name
    /// (priced from the configuration's PlayerRenamePrices) and resetting the game's progress.
    /// Every path needs the token of a registered account in the Authentication header.
    /// </summary>
    public static class SocialRoutes
    {
        public const int LeaderboardSize = 100;

        public static void Register(GameServerHost host)
        {
            var state = host.State;
            host.Routes.Add("GET", "/api/notifications/inbox", r => state.Authorized(r, a => ServerResponse.Ok(SocialAccount.Of(a).Notifications.ToArray())));
            host.Routes.Add("PUT", "/api/notifications/collectAll", r => state.Authorized(r, a => Collect(a, n => true)));
            host.Routes.Add("PUT", "/api/notifications/{id}/collect", r => state.Authorized(r, a => Collect(a, n => n.Id == r.RouteValues["id"])));
            host.Routes.Add("GET", "/api/leaderboards/get", r => state.Authorized(r, a => ServerResponse.Ok(Leaderboards(state, a))));
            host.Routes.Add("GET", "/api/social/friends/stats", r => state.Authorized(r, a => ServerResponse.Ok(Friends(state, a, Networks).Select(Stats).ToArray())));
            host.Routes.Add("GET", "/api/social/friends/{id}", r => state.Authorized(r, a => FriendArmy(state, r.RouteValues["id"])));
            host.Routes.Add("POST", "/api/account/{network}/login", r => Login(state, r, r.RouteValues["network"]));
            host.Routes.Add("POST", "/api/account/{network}/connect", r => state.Authorized(r, a => Connect(state, a, r, r.RouteValues["network"], false)));
            host.Routes.Add("POST", "/api/account/{network}/relink", r => state.Authorized(r, a => Connect(state, a, r, r.RouteValues["network"], true)));
            host.Routes.Add("PUT", "/api/social/joinVkGroup/{id}", r => state.Authorized(r, a => JoinGroup(state, a, a.Player.SocialConnections?.Vk, r.RouteValues["id"])));
            host.Routes.Add("PUT", "/api/social/joinFacebookGroup/{id}", r => state.Authorized(r, a => JoinGroup(state, a, a.Player.SocialConnections?.Facebook, r.RouteValues["id"])));
            host.Routes.Add("POST", "/api/players/validatename", r => state.Authorized(r, a => ServerResponse.Ok(ValidateName(state, a, r.ReadBody<string>()))));
            host.Routes.Add("PUT", "/api/players/rename", r => state.Authorized(r, a => Rename(state, a, r.ReadBody<string>())));
            host.Routes.Add("POST", "/api/players/reset", r => state.Authorized(r, a => Reset(state, a)));
        }

        /// <summary>Removes the notifications and credits the rewards they carry (a ladder result's).</summary>
        private static ServerResponse Collect(Account account, Func<NotificationDTO, bool> which)
        {
            var player = account.Player;
            var notifications = SocialAccount.Of(account).Notifications;
            foreach (var notification in notifications.Where(which).ToList())
            {
                var reward = (notification as LadderResultNotificationDTO)?.LadderReward;
                if (reward != null)
                {
                    player.Money = player.Money + reward.Money;
                    player.SkillPoints += reward.SkillPoints;
                    player.GameRating += reward.GameRating;
                }

                notifications.Remove(notification);
            }

            return ServerResponse.Ok(new CollectNotificationResponseDTO { Balance = player.Money, SkillPoints = player.SkillPoints, Arsenal = player.Arsenal });
        }

        /// <summary>Every player by rating: all of them, those near the player's rating, and the player's country.</summary>
        private static LeaderboardsDTO Leaderboards(ServerState state, Account account)
        {
            var ranked = state.Accounts.Select(a => a.Player).OrderByDescending(p => p.GameRating).ThenByDescending(p => p.BattlesWon).ToList();
            var position = ranked.IndexOf(account.Player);
            var near = ranked.Skip(Math.Max(0, position - LeaderboardSize / 2)).Take(LeaderboardSize);
            return new LeaderboardsDTO
            {
                GlobalLeaderboard = ranked.Take(LeaderboardSize).Select(Stats).ToList(),
                RankLeaderboard = near.Select(Stats).ToList(),
                LocalLeaderboard = ranked.Where(p => p.Country == account.Player.Country).Take(LeaderboardSize).Select(Stats).ToList(),
            };
        }

        /// <summary>The networks of the connect and login paths, in the order of their SocialConnectionName codes (from 1).</summary>
        public static readonly string[] Networks = { "vk", "facebook", "gamecenter", "google" };

        /// <summary>The players whose id on one of the networks is among the friends the account's last connect or login there sent.</summary>
        public static IEnumerable<PlayerDTO> Friends(ServerState state, Account account, IEnumerable<string> networks)
        {
            var friends = SocialAccount.Of(account).Friends;
            return state.Accounts.Select(a => a.Player).Where(p => friends.Any(f => networks.Contains(f.Key) && f.Value.Contains(Connection(p, f.Key)?.InternalId)));
        }

        /// <summary>The army of the player with this game id, as a friend sees it from the leaderboard.</summary>
        private static ServerResponse FriendArmy(ServerState state, string playerId)
        {
            var friend = state.Accounts.FirstOrDefault(a => a.Player.Id == playerId);
            if (friend == null)
            {
                return ServerErrors.Api(ApiErrorCode.OpponentNotFound, "No player has the id " + playerId + ".");
            }

            return ServerResponse.Ok(friend.Player.Army);
        }

        private static PlayerStatsDTO Stats(PlayerDTO player)
        {
            var connections = player.SocialConnections ?? new SocialConnectionsDTO();
            return new PlayerStatsDTO
            {
                PlayerId = player.Id,
                PlayerName = player.Name,
                VkId = connections.Vk?.InternalId,
                FacebookId = connections.Facebook?.InternalId,
                GameCenterId = connections.GameCenter?.InternalId,
                GoogleId = connections.Google?.InternalId,
                BattlesWon = player.BattlesWon,
                CampaignMissionId = player.CampaignProgress?.MissionId,
                Country = player.Country,
                GameRating = player.GameRating,
            };
        }

        /// <summary>
        /// Binds the network's id to the account, keeps the friends the connect names there, and pays the configuration's ConnectReward the first time. An id
        /// bound to another account answers SocialDeviceAlreadyExistAndHasActiveSocialAccount, unless relinking,
        /// which takes it from that account.
        /// </summary>
        private static ServerResponse Connect(ServerState state, Account account, ServerRequest request, string network, bool relink)
        {
            var connect = request.ReadBody<SocialConnectRequestDTO>();

            if (connect == null || string.IsNullOrEmpty(connect.SocialId))
            {
                return ServerErrors.Api(ApiErrorCode.InvalidDtoForConnectToSocialNetworkOperationRequest, "The connect names no social id.");
            }

            var owner = state.Accounts.FirstOrDefault(a => a != account && Connection(a.Player, network)?.InternalId == connect.SocialId);
            if (owner != null)
            {
                if (!relink)
                {
                    return ServerResponse.Json(
                        new SocialConnectResponseError
                        {
                            Code = ApiErrorCode.SocialDeviceAlreadyExistAndHasActiveSocialAccount,
                            Message = "The " + network + " account plays another army.",
                            DeviceArmyName = account.Player.Name,
                            SocialAccountArmyName = owner.Player.Name,
                        },
                        ServerErrors.Conflict);
                }

                SetConnection(owner.Player, network, null);
            }

            var player = account.Player;
            SetConnection(player, network, new SocialConnectionDTO { InternalId = connect.SocialId, Groups = Connection(player, network)?.Groups ?? new List<string>() });
            var social = SocialAccount.Of(account);
            social.Friends[network] = connect.Friends ?? new List<string>();
            if (social.RewardedNetworks.Add(network) && state.Configuration.Config.SocialConfig != null)
            {
                player.Money = player.Money + state.Configuration.Config.SocialConfig.ConnectReward;
            }

            return ServerResponse.Ok(new SocialConnectResponseDTO { Balance = player.Money, SkillPoints = player.SkillPoints, SocialConnection = Connection(player, network) });
        }

        /// <summary>Logs in the army that the network's account is connected to, keeping the friends the login names.</summary>
        private static ServerResponse Login(ServerState state, ServerRequest request, string network)
        {
            var login = request.ReadBody<SocialLoginRequestDTO>();

            if (login == null || string.IsNullOrEmpty(login.SocialId))
            {
                return ServerErrors.Api(ApiErrorCode.InvalidDtoForLoginOperationRequest, "The login names no social id.");
            }

            var account = state.Accounts.FirstOrDefault(a => Connection(a.Player, network)?.InternalId == login.SocialId);
            if (account == null)
            {
                return ServerErrors.Api(ApiErrorCode.LoginOperationPlayerNotFound, "No army is connected to " + network + " account " + login.SocialId + ".");
            }

            if (login.Friends != null)
            {
                SocialAccount.Of(account).Friends[network] = login.Friends;
            }

            return AccountRoutes.LoggedIn(state, account, login);
        }

        private static SocialConnectionDTO Connection(PlayerDTO player, string network)
        {
            var connections = player.SocialConnections;
            switch (network)
            {
                case "vk": return connections?.Vk;
                case "facebook": return connections?.Facebook;
                case "gamecenter": return connections?.GameCenter;
                case "google": return connections?.Google;
                default: return null;
            }
        }

        private static void SetConnection(PlayerDTO player, string network, SocialConnectionDTO connection)
        {
            var connections = player.SocialConnections = player.SocialConnections ?? new SocialConnectionsDTO();
            switch (network)
            {
                case "vk": connections.Vk = connection; break;
                case "facebook": connections.Facebook = connection; break;
                case "gamecenter": connections.GameCenter = connection; break;
                case "google": connections.Google = connection; break;
            }
        }

        /// <summary>Records a group the connected account joined and pays the configured reward once a group.</summary>
        private static ServerResponse JoinGroup(ServerState state, Account account, SocialConnectionDTO connection, string groupId)
        {
            if (connection == null)
            {
                return ServerErrors.Api(ApiErrorCode.SocialInvalidSocialPlatformCredentials, "The network is not connected.");
            }

            connection.Groups = connection.Groups ?? new List<string>();
            if (!connection.Groups.Contains(groupId))
            {
                connection.Groups.Add(groupId);
                account.Player.Money = account.Player.Money + state.Configuration.Config.SocialConfig.GroupJoinReward;
            }

            return ServerResponse.Ok(new PlayerResourcesDTO { Balance = account.Player.Money, SkillPoints = account.Player.SkillPoints });
        }


        /// <summary>
        /// A name is valid when, trimmed, it is not empty; a taken name answers a free one made from it (the name and
        /// the first free number from 2), which the client offers instead.
        /// </summary>
        private static Dranera.PocketTroopers.Common.ValidateNameResult ValidateName(ServerState state, Account account, string name)
        {
            var trimmed = (name ?? string.Empty).Trim();
            var result = trimmed;
            for (var number = 2; state.Accounts.Any(a => a != account && string.Equals(a.Player.Name, result, StringComparison.OrdinalIgnoreCase)); number++)
            {
                result = trimmed + " " + number;
            }

            return new Dranera.PocketTroopers.Common.ValidateNameResult { IsValid = trimmed.Length > 0, ResultName = result };
        }

        /// <summary>Renames the army for the configured price of its next renaming.</summary>
        private static ServerResponse Rename(ServerState state, Account account, string name)
        {
            var player = account.Player;
            var validation = ValidateName(state, account, name);
            var price = state.Configuration.Config.BasicPricesConfig.GetPlayerRenamePrice(player.RenamesCount + 1);
            if (!validation.IsValid || player.Money.Real < price.Real || player.Money.Virtual < price.Virtual)
            {
                return ServerErrors.Internal("The army can't take the name " + name + ".");
            }

            player.Money = player.Money - price;
            player.RenamesCount++;
            player.Name = validation.ResultName;
            return ServerResponse.Ok(new RenameResponseDTO { Balance = player.Money, SkillPoints = player.SkillPoints, ChangedName = player.Name });
        }

        /// <summary>Starts the account over from the configuration, keeping its id, token and name.</summary>
        private static ServerResponse Reset(ServerState state, Account account)
        {
            var player = account.Player;
            var fresh = NewAccount.Create(new RegisterRequestDTO { DeviceId = account.DeviceId, ArmyName = player.Name, Country = player.Country }, state.Configuration.Config).Player;
            foreach (var property in typeof(PlayerDTO).GetProperties().Where(p => p.CanWrite && p.Name != nameof(PlayerDTO.Id) && p.Name != nameof(PlayerDTO.AuthToken)))
            {
                property.SetValue(player, property.GetValue(fresh));
            }

            var social = SocialAccount.Of(account);
            social.Notifications.Clear();
            social.Friends.Clear();
            return ServerResponse.Ok(new object());
        }
    }
}
