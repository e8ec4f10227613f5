/*
 * Creates server operations for the army, the arsenal and soldier training. Each public method
 * logs what it creates, builds an absolute URL from the current game's server address, and returns
 * a new operation object. Every operation receives this component's REST client and its
 * game-specific failure handler. Identifiers and indices go into the URL path, while larger data,
 * such as skill lists, the new soldier order or broken skills, goes to the operation itself.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;
using Dranera.PocketTroopers;

/// <summary>
/// Builds requests for the army as a whole and for the arsenal; arsenal skill URLs are keyed by the
/// arsenal slot index the same way soldier skill URLs are keyed by the soldier's slot.
/// </summary>
public class ArmyComponent : RestComponent, IArmyComponent
{
	/// <summary>
	/// The base class keeps the handler as its general type; this constructor takes only the
	/// game-specific type, which the private property below casts back to.
	/// </summary>
	public ArmyComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
		: base(webClient, operationsFailureHandler)
	{
	}

	private IPocketTroopsOperationsFailureHandler PocketTroopsOperationsFailureHandler
	{
		get { return (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler; }
	}

	/// <summary>
	/// GameContext.Game is read on every call, so each URL uses the server address the game holds
	/// when the operation is created.
	/// </summary>
	private Game Game
	{
		get { return GameContext.Game; }
	}

	public IAsyncOperation<ArmyEventArgs> DeleteSoldier(int id)
	{
		Logger.Log(string.Format("Create DELETE SOLDIER operation. Soldier ID: {0}", id));
		// With id 42 the URL is the server address followed by /api/army/delete/42.
		var url = string.Format(Game.ServerUrl + "/api/army/delete/{0}", id);
		return new DeleteSoldierOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	/// <summary>
	/// The arsenal skill actions share the path "/api/army/arsenal/slots/{slot}/" and differ only in
	/// the last segment, as the soldier skill actions do.
	/// </summary>
	public IAsyncOperation<SkillOperationEventArgs> FreeArsenalRepairSkill(int slotIndex)
	{
		Logger.Log(string.Format("Create FREE REPAIR ARSENAL SKILL operation. Slot index: {0}", slotIndex));
		return new FreeRepairSkillOperation(WebClient, PocketTroopsOperationsFailureHandler, GetArsenalSlotUrl(slotIndex, "freerepairskill"));
	}

	public IAsyncOperation<SkillOperationEventArgs> PaidArsenalRepairSkill(int slotIndex)
	{
		Logger.Log(string.Format("Create REPAIR ARSENAL SKILL operation. Slot index: {0}", slotIndex));
		// Paid repair posts to "repairskill" with its own operation type, while free repair uses
		// "freerepairskill".
		return new RepairSkillOperation(WebClient, PocketTroopsOperationsFailureHandler, GetArsenalSlotUrl(slotIndex, "repairskill"));
	}

	public IAsyncOperation<SkillOperationEventArgs> SellArsenalSkill(int slotIndex)
	{
		Logger.Log(string.Format("Create SELL ARSENAL SKILL operation. Slot index: {0}", slotIndex));
		return new SellSkillOperation(WebClient, PocketTroopsOperationsFailureHandler, GetArsenalSlotUrl(slotIndex, "sellskill"));
	}

	public IAsyncOperation<SkillOperationEventArgs> LevelUpArsenalSkill(int slotIndex)
	{
		Logger.Log(string.Format("Create LEVEL UP ARSENAL SKILL operation. Slot index: {0}", slotIndex));
		// The path segment is "upgradeskill", even though the method and log speak of leveling up.
		return new LevelUpSkillOperation(WebClient, PocketTroopsOperationsFailureHandler, GetArsenalSlotUrl(slotIndex, "upgradeskill"));
	}

	public IAsyncOperation<PlayerEventArgs> UnlockArsenalExtraSlots()
	{
		Logger.Log("Create UNLOCK ARSENAL EXTRA SLOTS operation.");
		var url = Game.ServerUrl + "/api/army/arsenal/extraslots/unlock";
		return new UnlockArsenalExtraSlotsOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	public IAsyncOperation<EventArgs> SynchronizeSkills(int soldierId, IEnumerable<SkillSlot> soldierSkills, IEnumerable<SkillSlot> arsenalSkills)
	{
		Logger.Log(string.Format("Create SYNCHRONIZE SKILLS operation. Soldier ID: {0}", soldierId));
		// Only the soldier id is in the URL; both skill lists are handed to the operation.
		var url = string.Format(Game.ServerUrl + "/api/army/soldiers/{0}/skills/synchronize", soldierId);
		return new SynchronizeSoldierSkillsOperation(WebClient, PocketTroopsOperationsFailureHandler, url, soldierSkills, arsenalSkills);
	}

	public IAsyncOperation<SkillSlotOperationEventArgs> CollectArsenalTemporarySkill(int skillIndex)
	{
		Logger.Log(string.Format("Create COLLECT ARSENAL TEMPORARY SKILL operation. Skill index: {0}", skillIndex));
		// The index selects an entry in the arsenal's temporary skills, not an arsenal slot, so
		// the path is under /arsenal/temporary.
		var url = string.Format(Game.ServerUrl + "/api/army/arsenal/temporary/{0}/collect", skillIndex);
		return new CollectArsenalTemporarySkillOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	public IAsyncOperation<EventArgs> SynchronizeSoldiersIndices(int[] newIndices)
	{
		Logger.Log("Create SYNCHRONIZE SOLDIERS INDICES operation.");
		var url = Game.ServerUrl + "/api/army/soldiers/indices/synchronize";
		return new SynchronizeSoldiersIndicesOperation(WebClient, PocketTroopsOperationsFailureHandler, url, newIndices);
	}

	/// <summary>
	/// The provider is sent as its number, like the gold reward for watching ads.
	/// </summary>
	public IAsyncOperation<ApplyAdRewardEventArgs> RepairSkillsWithAds(AdsProviderType providerType, BrokenSkill[] soldiersSkillsData)
	{
		Logger.Log(string.Format("Create REPAIR SKILLS WITH ADS operation. Provider: {0}", providerType));
		// A provider whose enum value is 1 gives /api/ads/reward/repairskills/1; unlike the other
		// operations here, this one takes its data before the URL.
		var url = string.Format(Game.ServerUrl + "/api/ads/reward/repairskills/{0}", (int)providerType);
		return new RepairSkillsWithAdsOperation(WebClient, PocketTroopsOperationsFailureHandler, soldiersSkillsData, url);
	}

	public IAsyncOperation<ResetTrainingsOperationEventArgs> ResetSoldierTraining(int soldierId)
	{
		Logger.Log(string.Format("Create RESET SOLDIER TRAINING operation. Soldier ID: {0}", soldierId));
		// This path starts with /api/soldiers, not /api/army/soldiers as the skill synchronization
		// does.
		var url = string.Format(Game.ServerUrl + "/api/soldiers/{0}/training/reset", soldierId);
		return new ResetSoldierTrainingOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	/// <summary>
	/// Slot index 3 with action "sellskill" gives the server address followed by
	/// /api/army/arsenal/slots/3/sellskill.
	/// </summary>
	private string GetArsenalSlotUrl(int slotIndex, string action)
	{
		var urlMask = Game.ServerUrl + "/api/army/arsenal/slots/{0}/{1}";
		return string.Format(urlMask, slotIndex, action);
	}
}
