/*
 * Keeps the most recent list of friends' stats and refreshes it from the server once it is older
 * than ten minutes. GetFriendsStats returns the stored list at once and, when it is stale, also
 * starts a refresh. The new data arrives later and is announced by FriendsStatsRefreshed.
 */
namespace Dranera.PocketTroopers
{
	using System;
	using System.Collections.Generic;
	using Dranera.PocketTroopers.Common.Server;

	#region FriendsStatsStorage

	/// <summary>Class FriendsStatsStorage.</summary>
	public sealed class FriendsStatsStorage
	{
		private readonly ISocialConnectionComponent socialConnectionComponent;
		private readonly TimeSpan refreshRate = TimeSpan.FromMinutes(10);

		/// <summary>Store last stats update time</summary>
		private DateTime lastUpdateTime = DateTime.MinValue;

		/// <summary>Stores the data of received stats of friends.</summary>
		private List<PlayerStats> friendsStats = new List<PlayerStats>();

		public FriendsStatsStorage(ISocialConnectionComponent socialConnectionComponent)
		{
			this.socialConnectionComponent = socialConnectionComponent;
		}

		public event Action FriendsStatsRefreshed;

		public void RefreshFriendsStats()
		{
			var operation = socialConnectionComponent.GetFriendsStats();
			operation.Succeeded += SocialConnectionComponent_GetFriendsStatsSucceeded;
			operation.Send();
		}

		/// <summary>
		/// When a refresh is started here, the caller still gets the old and possibly empty list;
		/// fresh data arrives only through FriendsStatsRefreshed.
		/// </summary>
		public IEnumerable<PlayerStats> GetFriendsStats()
		{
			if (IsNeedRefreshStats)
			{
				RefreshFriendsStats();
			}

			// Returns a copy, so callers cannot change the stored list.
			return new List<PlayerStats>(friendsStats);
		}

		public void Clear()
		{
			// Resetting to MinValue makes the next GetFriendsStats see the data as stale and
			// request it again.
			lastUpdateTime = DateTime.MinValue;
			friendsStats.Clear();
		}

		/// <summary>
		/// With lastUpdateTime at MinValue, the difference is far beyond ten minutes, so the first
		/// call always refreshes.
		/// </summary>
		private bool IsNeedRefreshStats { get { return ServerTime.UtcNow - lastUpdateTime > refreshRate; } }

		private void SocialConnectionComponent_GetFriendsStatsSucceeded(FriendsStatsReceivedEventArgs e)
		{
			friendsStats = new List<PlayerStats>(e.FriendsStats);

			// The timestamp moves only on success, so a failed request leaves the data stale and
			// the next GetFriendsStats tries again.
			lastUpdateTime = ServerTime.UtcNow;

			OnFriendsStatsRefreshed();
		}

		private void OnFriendsStatsRefreshed()
		{
			var handler = this.FriendsStatsRefreshed;
			if (handler != null)
			{
				handler();
			}
		}
	}

	#endregion
}
