// Stand-in for the game server: the in-memory state, one account per registered device.
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Communication;

namespace GameServer
{
    /// <summary>
    /// The accounts the server knows, by device id and by auth token. An account is made when its device
    /// registers; the configuration is read when first needed.
    /// </summary>
    public sealed class ServerState
    {
        private readonly Dictionary<string, Account> accountsByDevice = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> accountsByToken = new Dictionary<string, Account>();
        private readonly Lazy<GameConfiguration> configuration;

        public ServerState(GameConfiguration configuration = null)
        {
            this.configuration = configuration != null
                ? new Lazy<GameConfiguration>(() => configuration)
                : new Lazy<GameConfiguration>(GameConfiguration.Load);
        }

        public GameConfiguration Configuration => configuration.Value;

        public IReadOnlyCollection<Account> Accounts => accountsByDevice.Values;

        public bool TryGetAccountByDevice(string deviceId, out Account account)
        {
            return accountsByDevice.TryGetValue(deviceId ?? string.Empty, out account);
        }

        /// <summary>Finds the account whose token an authorized request carries.</summary>
        public bool TryGetAccountByToken(string authToken, out Account account)
        {
            return accountsByToken.TryGetValue(authToken ?? string.Empty, out account);
        }

        /// <summary>
        /// Runs the handler for the account whose token the request carries; a token the server does not know is
        /// answered 401 Unauthorized, on which the client logs in again.
        /// </summary>
        public ServerResponse Authorized(ServerRequest request, Func<Account, ServerResponse> handler)
        {
            return TryGetAccountByToken(request.Header(RequestHeaders.Authentication), out var account)
                ? handler(account)
                : new ServerResponse(401, ServerJson.Serialize("Unknown auth token."));
        }

        public void AddAccount(Account account)
        {
            accountsByDevice[account.DeviceId] = account;
            accountsByToken[account.AuthToken] = account;
        }
    }
}
