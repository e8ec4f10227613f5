/*
 * Caches friends' armies by friend game id for ten minutes. LoadFriendArmy requests an army from
 * the server. On success, its soldiers are converted to ISoldier, stored with the current server
 * time and announced through FriendArmyLoaded. TryGetFriendArmy answers only from the cache and
 * never starts a request, so callers fall back to LoadFriendArmy and wait for the event when it
 * returns false. Clear drops every entry.
 */
namespace Dranera.PocketTroopers
{
	using System;
	using System.Collections.Generic;
	using Dranera.PocketTroopers.Common.Server;

	#region FriendsArmyStrorage

	public sealed class FriendsArmyStrorage : IFriendsArmyStorage
	{
		private readonly ISocialConnectionComponent socialConnectionComponent;
		/// <summary>
		/// An entry older than this is treated as missing by TryGetFriendArmy, but it stays in the
		/// dictionary until it is overwritten or cleared.
		/// </summary>
		private readonly TimeSpan friendArmyRefreshInterval = TimeSpan.FromMinutes(10);
		private Dictionary<string, ArmyCache> friendArmies = new Dictionary<string, ArmyCache>();

		public FriendsArmyStrorage(ISocialConnectionComponent socialConnectionComponent)
		{
			this.socialConnectionComponent = socialConnectionComponent;
		}

		public event Action<FriendArmyReceivedEventArgs> FriendArmyLoaded;

		public void LoadFriendArmy(string friendGameId)
		{
			var operation = socialConnectionComponent.GetFriendArmy(friendGameId);
			// The lambda captures friendGameId so the shared handler knows which dictionary key
			// the received army belongs to.
			operation.Succeeded += (armyData) => FriendArmyReceivedEventHandlers(friendGameId, armyData);
			operation.Send();
		}

		public bool TryGetFriendArmy(String friendGameId, out ISoldier[] soldiers)
		{
			soldiers = null;
			// Freshness is strict: an army saved at t is returned at t+9 minutes, but not at
			// exactly t+10 minutes, since 10 is not less than 10.
			if (friendArmies.ContainsKey(friendGameId) && ServerTime.UtcNow - friendArmies[friendGameId].SaveDate < friendArmyRefreshInterval)
			{
				soldiers = friendArmies[friendGameId].Soldiers;
				return true;
			}

			return false;
		}

		public void Clear()
		{
			friendArmies.Clear();
		}

		private void FriendArmyReceivedEventHandlers(string friendGameId, ArmyData armyData)
		{
			ISoldier[] soldiers = GetSoldiers(armyData);
			SaveFriendArmy(friendGameId, soldiers);
			var eventArgs = new FriendArmyReceivedEventArgs(soldiers);
			OnFriendArmyLoaded(eventArgs);
		}
		/// <summary>
		/// Copies element by element into a new ISoldier array of the same length; an army with no
		/// soldiers gives an empty array.
		/// </summary>
		private ISoldier[] GetSoldiers(ArmyData friendArmy)
		{
			SoldierData[] soldiers = friendArmy.Soldiers;
			var result = new ISoldier[soldiers.Length];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = soldiers[i];
			}

			return result;
		}

		private void SaveFriendArmy(string friendGameId, ISoldier[] soldiers)
		{
			// SaveDate uses server time, the same clock TryGetFriendArmy compares against.
			var cache = new ArmyCache { Soldiers = soldiers, SaveDate = ServerTime.UtcNow };
			if (friendArmies.ContainsKey(friendGameId))
			{
				friendArmies[friendGameId] = cache;
			}
			else
			{
				friendArmies.Add(friendGameId, cache);
			}
		}

		private void OnFriendArmyLoaded(FriendArmyReceivedEventArgs e)
		{
			var handler = FriendArmyLoaded;
			if (handler != null)
			{
				handler(e);
			}
		}

		/// <summary>
		/// One cached army together with the server time at which it was stored.
		/// </summary>
		private sealed class ArmyCache
		{
			public ISoldier[] Soldiers { get; set; }

			public DateTime SaveDate { get; set; }
		}
	}

	#endregion
}
