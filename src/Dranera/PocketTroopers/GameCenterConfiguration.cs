/*
 * Describes Game Center as a social connection: a localized name and icons, no joinable groups,
 * and the join and connect rewards. The rewards are read from the shared social configuration on
 * every access.
 */
namespace Dranera.PocketTroopers
{
	using System.Collections.Generic;
	using Dranera.PocketTroopers.Common;
	using Dranera.PocketTroopers.Common.Configuration;

	#region GameCenterConfiguration

	public sealed class GameCenterConfiguration : ISocialConnectionConfiguration
	{
		private const string GAMECENTER_ICON_NAME = "IconGameCenter";
		private const string GAMECENTER_PICTURE_NAME = "IconGameCenterBig";
		private readonly SocialNetworkInfo socialNetworkInfo;

		public GameCenterConfiguration()
		{
			string name = Loc.GetTranslation("Social", "GameCenterSocialNetworkName");
			socialNetworkInfo = new SocialNetworkInfo(SocialNetworkName.GameCenter, name, GAMECENTER_PICTURE_NAME, GAMECENTER_ICON_NAME);
			// Game Center offers no groups, so Groups is empty and no group rewards can be earned
			// through it.
			Groups = new List<SocialNetworkGroupInfo>();
		}

		public IEnumerable<SocialNetworkGroupInfo> Groups { get; private set; }

		public SocialNetworkInfo SocialNetworkInfo
		{
			get { return socialNetworkInfo; }
		}

		/// <summary>
		/// The same configured reward is returned for every network configuration, read fresh from
		/// GameContext each time.
		/// </summary>
		public Money JoinGroupReward
		{
			get
			{
				var clientConfig = GameContext.GameConfiguration;
				return clientConfig.SocialConfig.GroupJoinReward;
			}
		}

		public Money ConnectReward
		{
			get
			{
				var clientConfig = GameContext.GameConfiguration;
				return clientConfig.SocialConfig.ConnectReward;
			}
		}
	}

	#endregion
}
