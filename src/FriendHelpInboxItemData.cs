/*
 * Inbox entry for help from a friend. The base constructor always marks it collectible. It holds
 * the notification id, the friend's social identity and game rating, and the skill-point reward.
 */
using System;

public sealed class FriendHelpInboxItemData : InboxItemData
{
	public FriendHelpInboxItemData(String notificationId, PlayerSocialIdentity friendSocialIdentity, Int32 friendGameRating, Int32 skillPointsReward)
		: base(true)
	{
		NotificationId = notificationId;
		FriendSocialIdentity = friendSocialIdentity;
		FriendGameRating = friendGameRating;
		SkillPointsReward = skillPointsReward;
	}

	public string NotificationId { get; private set; }

	public PlayerSocialIdentity FriendSocialIdentity { get; private set; }

	public Int32 FriendGameRating { get; private set; }

	public Int32 SkillPointsReward { get; private set; }
}
