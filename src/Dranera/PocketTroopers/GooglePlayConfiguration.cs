/*
 * Describes Google Play as a social connection: a localized name and icons, no joinable groups,
 * and the join and connect rewards. The rewards are read from the shared social configuration on
 * every access.
 */
namespace Dranera.PocketTroopers
{
	using System.Collections.Generic;
	using Dranera.PocketTroopers.Common;
	using Dranera.PocketTroopers.Common.Configuration;

	#region GooglePlayConfiguration

	public sealed class GooglePlayConfiguration : ISocialConnectionConfiguration
	{
		private const string GOOGLE_PLAY_ICON_NAME = "IconGooglePlayServices";
		private const string GOOGLE_PLAY_PICTURE_NAME = "IconGooglePlayServicesBig";
		private readonly SocialNetworkInfo socialNetworkInfo;

		public GooglePlayConfiguration()
		{
			string name = Loc.GetTranslation("Social", "GooglePlaySocialNetworkName");
			socialNetworkInfo = new SocialNetworkInfo(SocialNetworkName.GooglePlay, name, GOOGLE_PLAY_PICTURE_NAME, GOOGLE_PLAY_ICON_NAME);
			// Google Play offers no groups, so Groups stays empty and consumers of Groups see
			// nothing to join.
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
