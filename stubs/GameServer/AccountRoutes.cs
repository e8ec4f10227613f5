// Stand-in for the game server: the device's login and registration paths.
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// POST /api/account/device/login and POST /api/account/device/register. An unknown device's login
    /// answers LoginOperationPlayerNotFound; registering makes the account from the configuration.
    /// Both answer with the player and the game configuration.
    /// </summary>
    public static class AccountRoutes
    {
        public static void Register(GameServerHost host)
        {
            host.Routes.Add("POST", "/api/account/device/login", request => Login(host.State, request));
            host.Routes.Add("POST", "/api/account/device/register", request => Registration(host.State, request));
        }

        private static ServerResponse Login(ServerState state, ServerRequest request)
        {
            var login = request.ReadBody<LoginRequestDTO>();
            if (login == null || string.IsNullOrEmpty(login.DeviceId))
            {
                return ServerErrors.Api(ApiErrorCode.InvalidDtoForLoginOperationRequest, "The login names no device.");
            }

            if (!state.TryGetAccountByDevice(login.DeviceId, out var account))
            {
                return ServerErrors.Api(ApiErrorCode.LoginOperationPlayerNotFound, "No player is registered for device " + login.DeviceId + ".");
            }

            return LoggedIn(state, account, login);
        }

        /// <summary>The answer to a login that found its account: the player, the configuration and the inbox's counts.</summary>
        public static ServerResponse LoggedIn(ServerState state, Account account, LoginRequestDTO login)
        {
            account.PushWooshHardwareId = login.PushWooshHardwareId;
            MissionRoutes.FillMissions(state, account.Player, login);
            return ServerResponse.Ok(new LoginResponseDTO
            {
                Player = account.Player,
                Config = state.Configuration.Config,
                IsAccountChanged = false,
                InboxNotifications = SocialAccount.Of(account).Notifications.Count,
                SocialInboxNotifications = SocialAccount.Of(account).SocialNotifications,
            });
        }

        private static ServerResponse Registration(ServerState state, ServerRequest request)
        {
            var registration = request.ReadBody<RegisterRequestDTO>();
            if (registration == null || string.IsNullOrEmpty(registration.DeviceId) || string.IsNullOrEmpty(registration.ArmyName))
            {
                return ServerErrors.Api(ApiErrorCode.InvalidDtoForRegistrationOperationRequest, "The registration needs a device and an army name.");
            }

            if (state.TryGetAccountByDevice(registration.DeviceId, out _))
            {
                return ServerErrors.Api(ApiErrorCode.DeviceAlreadyExist, "Device " + registration.DeviceId + " is already registered.");
            }

            var account = NewAccount.Create(registration, state.Configuration.Config);
            account.PushWooshHardwareId = registration.PushWooshHardwareId;
            state.AddAccount(account);
            MissionRoutes.FillMissions(state, account.Player, registration);
            return ServerResponse.Ok(new RegistrationResponseDTO
            {
                Player = account.Player,
                Config = state.Configuration.Config,
            });
        }
    }
}
