/*
 * Describes VKontakte as a social connection: a localized name and icons, the groups the player
 * can join, and the join and connect rewards. The constructor builds the group list once from
 * every VkGroup value. Each group id comes from the configured VK group list, and each URL is
 * formed from the club address mask. Rewards are read from the game configuration on every access.
 * Construction throws for any enum value that GetGroupId does not handle.
 */
namespace Dranera.PocketTroopers
{
	using System;
	using System.Collections.Generic;

	using Dranera.PocketTroopers.Common;
	using Dranera.PocketTroopers.Common.Configuration;

	using UnityEngine;

	#region VkConfiguration

	public sealed class VkConfiguration : ISocialConnectionConfiguration
	{
		/// <summary>
		/// Format arguments: {0} is the scheme and {1} the numeric-style group id appended after
		/// "club".
		/// </summary>
		private const string VK_CLUB_URL_MASK = "{0}://vk.com/club{1}";
		private const string HTTP_SCHEME = "http";
		private const string VK_ICON_NAME = "IconVK";
		private const string VK_PICTURE_NAME = "IconVKBig";
		private readonly SocialNetworkInfo socialNetworkInfo;

		public VkConfiguration()
		{
			var groupsData = GetVkGroupsInfos();
			// Copied into a new list, so Groups is a fixed list built once during construction.
			Groups = new List<SocialNetworkGroupInfo>(groupsData);

			string name = Loc.GetTranslation("Social", "VKSocialNetworkName");
			socialNetworkInfo = new SocialNetworkInfo(SocialNetworkName.Vkontakte, name, VK_PICTURE_NAME, VK_ICON_NAME);
		}

		public IEnumerable<SocialNetworkGroupInfo> Groups { get; private set; }

		public SocialNetworkInfo SocialNetworkInfo
		{
			get { return socialNetworkInfo; }
		}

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
		/// Produces one entry per VkGroup value; the id is resolved first because the URL is
		/// derived from it.
		/// </summary>
		private IEnumerable<SocialNetworkGroupInfo> GetVkGroupsInfos()
		{
			var result = new List<SocialNetworkGroupInfo>();
			foreach (VkGroup group in Enum.GetValues(typeof(VkGroup)))
			{
				string groupId = GetGroupId(group);
				string groupShopProductName = GetVkGroupShopProductName(group);
				string groupShopProductPictureName = GetVkGroupShopProductPictureName(group);
				string groupUrl = GetGroupUrl(groupId);
				Color backgoundColor = GetVkGroupBackgroundColor(group);

				var groupInfo = new SocialNetworkGroupInfo(
					groupId,
					groupShopProductName,
					groupShopProductPictureName,
					groupUrl,
					SocialNetworkName.Vkontakte,
					backgoundColor);

				result.Add(groupInfo);
			}

			return result;
		}

		private string GetGroupId(VkGroup group)
		{
			var clientConfig = GameContext.GameConfiguration;

			switch (group)
			{
				case VkGroup.OfficialPocketTroopsGroup:
					// Reads the first configured VK group id; the list must therefore hold at
					// least one entry.
					return clientConfig.SocialConfig.VkGroupsToJoin[0];
			}

			// Thrown for any VkGroup value without a case, which aborts the constructor.
			throw new ArgumentException(string.Format("There is no VK group {0}", group));
		}

		private string GetGroupUrl(string groupId)
		{
			return string.Format(VK_CLUB_URL_MASK, HTTP_SCHEME, groupId);
		}

		private string GetVkGroupShopProductName(VkGroup group)
		{
			switch (group)
			{
				case VkGroup.OfficialPocketTroopsGroup:
					return Loc.GetTranslation("Social", "GroupTroopsName");
				default:
					return Loc.GetTranslation("Social", "GroupTroopsName");
			}
		}

		private string GetVkGroupShopProductPictureName(VkGroup group)
		{
			switch (group)
			{
				case VkGroup.OfficialPocketTroopsGroup:
					return VK_ICON_NAME;
				default:
					return VK_ICON_NAME;
			}
		}

		private Color GetVkGroupBackgroundColor(VkGroup group)
		{
			switch (group)
			{
				case VkGroup.OfficialPocketTroopsGroup:
					// Channels are hex bytes scaled into Unity's 0–1 range, e.g. 0xff is 255/255 =
					// 1.
					return new Color(0xff / 255f, 0x90 / 255f, 0x00 / 255f);
				default:
					return new Color(0x0 / 255f, 0x76 / 255f, 0xBA / 255f);
			}
		}

		#endregion
	}

	#endregion
}
