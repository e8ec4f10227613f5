/*
 * Describes Facebook as a social connection for the game: a localized display name with its icons,
 * the groups the player can be asked to join, and the join and connect rewards. The constructor
 * builds the group list once. It walks every FacebookGroup value and works out the group's id,
 * shop product name, picture, URL and background colour. The rewards are read from
 * GameContext.GameConfiguration.SocialConfig on each access. Construction throws if the social
 * configuration lists no Facebook groups, or if the enum holds a value that GetGroupId has no case
 * for.
 */
namespace Dranera.PocketTroopers
{
	using System;
	using System.Collections.Generic;
	using Dranera.PocketTroopers.Common;
	using Dranera.PocketTroopers.Common.Configuration;

	#region FacebookConfiguration

	public sealed class FacebookConfiguration : ISocialConnectionConfiguration
	{
		/// <summary>
		/// Used both as the small network icon and as the picture of every group shop product.
		/// </summary>
		private const string FACEBOOK_ICON_NAME = "IconFacebook";
		private const string FACEBOOK_PICTURE_NAME = "IconFacebookBig";
		private readonly SocialNetworkInfo socialNetworkInfo;

		public FacebookConfiguration()
		{
			string name = Loc.GetTranslation("Social", "FacebookSocialNetworkName");
			socialNetworkInfo = new SocialNetworkInfo(SocialNetworkName.Facebook, name, FACEBOOK_PICTURE_NAME, FACEBOOK_ICON_NAME);
			// Groups is set only here, so group ids that change in the configuration later are not
			// picked up by this instance.
			Groups = CreateFacebookGroupsInfo();
		}

		public IEnumerable<SocialNetworkGroupInfo> Groups { get; private set; }

		public SocialNetworkInfo SocialNetworkInfo
		{
			get { return socialNetworkInfo; }
		}

		/// <summary>
		/// Not cached: every read goes back to the current game configuration, so it always
		/// reflects the latest SocialConfig values.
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

		#region Private methods

		/// <summary>
		/// Produces one SocialNetworkGroupInfo per FacebookGroup value, in the order Enum.GetValues
		/// returns them; the id is resolved first because the URL is built from it.
		/// </summary>
		private IEnumerable<SocialNetworkGroupInfo> CreateFacebookGroupsInfo()
		{
			var result = new List<SocialNetworkGroupInfo>();

			foreach (FacebookGroup groupType in Enum.GetValues(typeof(FacebookGroup)))
			{
				string groupId = GetGroupId(groupType);
				string groupShopProductName = GetGroupShopProductName(groupType);
				string groupShopProductPictureName = GetGroupShopProductPictureName(groupType);
				string groupUrl = GetGroupUrl(groupId);
				UnityEngine.Color backgoundColor = GetGroupBackgroundColor(groupType);

				var groupInfo = new SocialNetworkGroupInfo(
					groupId,
					groupShopProductName,
					groupShopProductPictureName,
					groupUrl,
					SocialNetworkName.Facebook,
					backgoundColor);

				result.Add(groupInfo);
			}

			return result;
		}

		private UnityEngine.Color GetGroupBackgroundColor(FacebookGroup group)
		{
			switch (group)
			{
				case FacebookGroup.OfficialPocketTroopsGroup:
					// Channels are written as hex bytes and divided by 255 into Unity's 0–1 range,
					// e.g. 0x90 becomes 144/255 ≈ 0.565.
					return new UnityEngine.Color(0xff / 255f, 0x90 / 255f, 0x00 / 255f);
				default:
					return new UnityEngine.Color(0x0 / 255f, 0x76 / 255f, 0xBA / 255f);
			}
		}

		/// <summary>
		/// The group id is appended unchanged after the site root, so it must already be a valid
		/// page path segment.
		/// </summary>
		private string GetGroupUrl(string groupId)
		{
			return "http://www.facebook.com/" + groupId;
		}

		private string GetGroupShopProductPictureName(FacebookGroup group)
		{
			switch (group)
			{
				case FacebookGroup.OfficialPocketTroopsGroup:
					return FACEBOOK_ICON_NAME;
				default:
					return FACEBOOK_ICON_NAME;
			}
		}

		private string GetGroupShopProductName(FacebookGroup group)
		{
			switch (group)
			{
				case FacebookGroup.OfficialPocketTroopsGroup:
					return Loc.GetTranslation("Social", "PageTroopsName");
				default:
					return Loc.GetTranslation("Social", "PageTroopsName");
			}
		}

		private string GetGroupId(FacebookGroup group)
		{
			var clientConfig = GameContext.GameConfiguration;
			var facebookGroupsToJoin = clientConfig.SocialConfig.FacebookGroupsToJoin;
			// Checked before the switch so an empty list fails with a descriptive message instead
			// of an index error on [0].
			if (facebookGroupsToJoin.Count == 0)
			{
				throw new InvalidOperationException("The is no groups found in Facebook configuration.");
			}

			switch (group)
			{
					case FacebookGroup.OfficialPocketTroopsGroup:
						// The official group maps to the first configured id; any further entries
						// in the list are not read here.
						return clientConfig.SocialConfig.FacebookGroupsToJoin[0];
			}

			// Reached for every enum value that has no case above, which makes the constructor
			// fail for it.
			throw new ArgumentException(string.Format("The group {0} is not supported for Facebook configuration", group));
		}

		#endregion
	}

	#endregion
}
