// Stand-in for the game server: the inbox, friends and first-connect rewards it keeps for an account beside its player state.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>What the server keeps for an account that the player's DTO does not carry.</summary>
    public sealed class SocialAccount
    {
        private static readonly ConditionalWeakTable<Account, SocialAccount> Table = new ConditionalWeakTable<Account, SocialAccount>();

        /// <summary>The notifications waiting in the account's inbox, oldest first.</summary>
        public List<NotificationDTO> Notifications { get; } = new List<NotificationDTO>();

        /// <summary>The invitations to connect a social network waiting in the account's inbox.</summary>
        public int SocialNotifications { get; set; }

        /// <summary>The social ids of the account's friends on each network (vk, facebook, gamecenter, google), as its last connect or login there sent them.</summary>
        public Dictionary<string, IList<string>> Friends { get; } = new Dictionary<string, IList<string>>();

        /// <summary>The networks whose first-connect reward the account was given.</summary>
        public HashSet<string> RewardedNetworks { get; } = new HashSet<string>();

        public static SocialAccount Of(Account account)
        {
            return Table.GetValue(account, _ => new SocialAccount());
        }
    }
}
