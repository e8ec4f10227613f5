/*
 * Settable inbox entry for a finished ladder, holding its name, level, position, awarded group
 * index, reward and finish time; the base constructor always marks it collectible.
 */
using System;
using Dranera.PocketTroopers.Common;

public sealed class LadderResultInboxItemData : InboxItemData
{
	public LadderResultInboxItemData()
		: base(true)
	{
	}

	public string NotificationId { get; set; }

	public int LadderLevel { get; set; }

	public string LadderName { get; set; }

	public int LadderPosition { get; set; }

	public int LadderAwardedGroupIndex { get; set; }

	public PlayerReward LadderReward { get; set; }

	public DateTime LadderFinishedAt { get; set; }
}
