/*
 * Settable snapshot of a player's whole profile: id and name, money and skill points, rating and
 * battle counts, army, training field, base, social links, purchase totals, progress in each mode,
 * VIP state, ad rewards and inventory. The constructor sets nothing, so reference properties start
 * null and value properties start at their defaults until each one is assigned.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

public sealed class PlayerProfileData
{
	public PlayerProfileData()
	{

	}

	public string Id { get; set; }

	public string Name { get; set; }

	public int RenamesCount { get; set; }

	public Money Money { get; set; }

	public int SkillPoints { get; set; }
	
	public int GameRating { get; set; }

	public int AttacksCount { get; set; }

	public ArmyData ArmyData { get; set; }

	public TrainingFieldData TrainingFieldData { get; set; }

	public SocialConnectionsData SocialConnectionsData { get; set; }

	public string Group { get; set; }

	public IEnumerable<string> TutorialProgress { get; set; }

	public MilitaryBaseData MilitaryBaseData { get; set; }

	public BattlePreparingStateData BattlePreparingStateData { get; set; }

	public int IAPCount { get; set; }

	/// <summary>
	/// Uses decimal, as in PurchaseConfirmedEventArgs, so currency sums avoid binary floating-point
	/// rounding.
	/// </summary>
	public decimal IAPTotalUSD { get; set; }

	public double GoldMultiplier { get; set; }

	public DateTime RegistrationDate { get; set; }

	public CampaignProgressData CampaignProgressData { get; set; }

	public FarmProgressData FarmProgressData { get; set; }

	public RaidProgressData RaidProgressData { get; set; }

	public BossProgressData BossProgressData { get; set; }

	public VipCampaignProgressData VipCampaignProgressData { get; set; }

	/// <summary>
	/// Uses the same type as the LastCollect value that CleanStrongBoxEventArgs reports.
	/// </summary>
	public DateTime StrongBoxLastCollect { get; set; }

	public string Country { get; set; }
	
	public int BattlesWon { get; set; }

	public bool IsRatedUs { get; set; }

	public VipSubscriptionData VipSubscriptionData { get; set; }

	public bool IsTestMode { get; set; }

	public bool IsAnalyticsDisabled { get; set; }

	public IEnumerable<AdRewardData> AdRewards { get; set; }

	public InventoryData Inventory { get; set; }

	public IEnumerable<ChestProviderData> ChestProvidersData { get; set; }

	public bool IsStartedPackPurchased { get; set; }
}
