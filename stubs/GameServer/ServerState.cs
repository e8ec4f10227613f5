// Stand-in for the game server: the in-memory state, one account per registered device.
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>The accounts the server knows, by device id. An account is made when its device registers.</summary>
    public sealed class ServerState
    {
        private readonly Dictionary<string, Account> accountsByDevice = new Dictionary<string, Account>();

        public IReadOnlyCollection<Account> Accounts => accountsByDevice.Values;

        public bool TryGetAccountByDevice(string deviceId, out Account account)
        {
            return accountsByDevice.TryGetValue(deviceId ?? string.Empty, out account);
        }

        public void AddAccount(Account account)
        {
            accountsByDevice[account.DeviceId] = account;
        }
    }
}
