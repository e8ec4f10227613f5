/*
 * Event arguments reported after rewards are collected, carrying the new resource balance together
 * with the rewards, arsenal, VIP subscription and temporary skill items.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Represents information about reward operation.
/// </summary>
public sealed class CollectRewardOperationEventArgs : PlayerResourcesEventArgs
{
	/// <summary>
	/// The balance argument becomes the inherited Money property. Nothing here checks the other
	/// arguments for null, so each property returns exactly what the caller passed.
	/// </summary>
	public CollectRewardOperationEventArgs(Money balance, int skillPoints, IEnumerable<PlayerReward> rewards, ArsenalData arsenal, VipSubscriptionData vipSubscriptionData, IEnumerable<TemporaryItem<Skill>> skillTemporaryItems)
		: base(balance, skillPoints)
	{
		Rewards = rewards;
		Arsenal = arsenal;
		VipSubscription = vipSubscriptionData;
		SkillTemporaryItems = skillTemporaryItems;
	}

	public IEnumerable<PlayerReward> Rewards { get; private set; }

	public ArsenalData Arsenal { get; private set; }

	public VipSubscriptionData VipSubscription { get; private set; }

	public IEnumerable<TemporaryItem<Skill>> SkillTemporaryItems { get; private set; }
}
