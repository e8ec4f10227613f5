/*
 * Builds REST operations for soldier actions: upgrading, repairing, freely repairing, buying and
 * selling a slot's skill; fighter status; and completing and synchronizing healing and training,
 * plus starting training normally or for free. Every method logs, formats an endpoint under the
 * current game's server URL from the soldier id and any slot index or flag, and returns a new
 * operation object. That object is built with the shared web client and the game-specific failure
 * handler. The two training-start methods share one operation type and pass the stat distribution
 * to it; the others carry all their input in the URL.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;
using Dranera.PocketTroopers.Common;

public class SoldierComponent : RestComponent, ISoldierComponent
{
	public SoldierComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
		: base(webClient, operationsFailureHandler)
	{
	}

	private IPocketTroopsOperationsFailureHandler PocketTroopsOperationsFailureHandler
	{
		// Casts the base's handler back, on each access, to the game-specific type the constructor
		// requires.
		get { return (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler; }
	}

	private Game Game
	{
		// Read on each call, so every URL uses the current game's server URL at the moment the
		// operation is created.
		get { return GameContext.Game; }
	}

	public IAsyncOperation<SkillOperationEventArgs> LevelUpSoldierSkill(int soldierId, int slotIndex)
	{
		Logger.Log(string.Format("Create LEVEL UP SOLDIER's SKILL operation. Soldier ID: {0}; slot index: {1}", soldierId, slotIndex));
		var urlMask = Game.ServerUrl + "/api/soldiers/{0}/slots/{1}/upgradeskill";
		// The slot index is used as given, so soldier 7, slot 2 gives
		// .../soldiers/7/slots/2/upgradeskill.
		var url = string.Format(urlMask, soldierId, slotIndex);
		return new LevelUpSkillOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	/// <summary>
	/// Differs from RepairSoldierSkill only in its path segment and operation type.
	/// </summary>
	public IAsyncOperation<SkillOperationEventArgs> FreeRepairSoldierSkill(int soldierId, int slotIndex)
	{
		Logger.Log(string.Format("Create FREE REPAIR SOLDIER's SKILL operation. Soldier ID: {0}; slot index: {1}", soldierId, slotIndex));
		var urlMask = Game.ServerUrl + "/api/soldiers/{0}/slots/{1}/freerepairskill";
		var url = string.Format(urlMask, soldierId, slotIndex);
		return new FreeRepairSkillOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	public IAsyncOperation<SkillOperationEventArgs> RepairSoldierSkill(int soldierId, int slotIndex)
	{
		Logger.Log(string.Format("Create REPAIR SOLDIER's SKILL operation. Soldier ID: {0}; slot index: {1}", soldierId, slotIndex));
		var urlMask = Game.ServerUrl + "/api/soldiers/{0}/slots/{1}/repairskill";
		var url = string.Format(urlMask, soldierId, slotIndex);
		return new RepairSkillOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	public IAsyncOperation<SkillOperationEventArgs> BuySoldierSkill(int soldierId, int slotIndex)
	{
		Logger.Log(string.Format("Create BUY SOLDIER's SKILL operation. Soldier ID: {0}; slot index: {1}", soldierId, slotIndex));
		var urlMask = Game.ServerUrl + "/api/soldiers/{0}/slots/{1}/buyskill";
		var url = string.Format(urlMask, soldierId, slotIndex);
		return new BuySkillOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	public IAsyncOperation<SkillOperationEventArgs> SellSoldierSkill(int soldierId, int slotIndex)
	{
		Logger.Log(string.Format("Create SELL SOLDIER's SKILL operation. Soldier ID: {0}; slot index: {1}", soldierId, slotIndex));
		var urlMask = Game.ServerUrl + "/api/soldiers/{0}/slots/{1}/sellskill";
		var url = string.Format(urlMask, soldierId, slotIndex);
		return new SellSkillOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	public IAsyncOperation<EventArgs> ChangeSoldierFighterStatus(int soldierId, bool isFighter)
	{
		Logger.Log(string.Format("Create CHANGE SOLDIER FIGTHER STATUS operation to {0}. Soldier ID: {1}", isFighter, soldierId));
		var urlMask = Game.ServerUrl + "/api/soldiers/{0}/fighterstatus/{1}";
		// The bool is formatted as its default text, so the path ends in "True" or "False", as in
		// .../soldiers/7/fighterstatus/True.
		var url = string.Format(urlMask, soldierId, isFighter);
		return new ChangeSoldierFighterStatusOperation(WebClient, PocketTroopsOperationsFailureHandler, url);	
	}

	public IAsyncOperation<SoldierOperationEventArgs> CompleteSoldierHealing(int soldierId)
	{
		Logger.Log(string.Format("Create Complete Soldier Healing operation. Soldier ID: {0}", soldierId));
		var urlMask = Game.ServerUrl + "/api/soldiers/{0}/healing/complete";
		var url = string.Format(urlMask, soldierId);
		return new CompleteSoldierHealingOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	public IAsyncOperation<SoldierOperationEventArgs> SynchronizeSoldierHealing(int soldierId)
	{
		Logger.Log(string.Format("Create Synchronize Soldier Healing operation. Soldier ID: {0}", soldierId));
		var urlMask = Game.ServerUrl + "/api/soldiers/{0}/healing/synchronize";
		var url = string.Format(urlMask, soldierId);
		// Synchronizing has its own operation type, separate from completion, though both return
		// SoldierOperationEventArgs.
		return new SynchronizeSoldierHealingOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	public IAsyncOperation<SoldierOperationEventArgs> TrainSoldier(int soldierId, IDictionary<BaseParameter, int> distribution)
	{
		Logger.Log(string.Format("Create Soldier Training operation. Soldier ID: {0}", soldierId));
		var urlMask = Game.ServerUrl + "/api/soldiers/{0}/training/start";
		var url = string.Format(urlMask, soldierId);
		// The distribution, keyed by BaseParameter, goes to the operation and not into the URL.
		return new TrainSoldierOperation(distribution, WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	public IAsyncOperation<SoldierOperationEventArgs> UseSoldierFreeTraining(int soldierId, IDictionary<BaseParameter, int> distribution)
	{
		Logger.Log(string.Format("Create Free Soldier Training operation. Soldier ID: {0}", soldierId));
		var urlMask = Game.ServerUrl + "/api/soldiers/{0}/training/free";
		var url = string.Format(urlMask, soldierId);
		// Uses the same TrainSoldierOperation as TrainSoldier; only the last path segment differs,
		// "free" instead of "start".
		return new TrainSoldierOperation(distribution, WebClient, PocketTroopsOperationsFailureHandler, url);
	}
	
	public IAsyncOperation<SoldierOperationEventArgs> CompleteSoldierTraining(int soldierId)
	{
		Logger.Log(string.Format("Create Complete Soldier Training operation. Soldier ID: {0}", soldierId));
		var urlMask = Game.ServerUrl + "/api/soldiers/{0}/training/complete";
		var url = string.Format(urlMask, soldierId);
		return new CompleteSoldierTrainingOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	public IAsyncOperation<SoldierOperationEventArgs> SynchronizeSoldierTraining(int soldierId)
	{
		Logger.Log(string.Format("Create Synchronize Soldier Training operation. Soldier ID: {0}", soldierId));
		var urlMask = Game.ServerUrl + "/api/soldiers/{0}/training/synchronize";
		var url = string.Format(urlMask, soldierId);
		return new SynchronizeSoldierTrainingOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

}
