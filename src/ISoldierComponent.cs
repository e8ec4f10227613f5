/*
 * Declares the soldier operations on skills, fighter status, healing and training. Each returns an
 * IAsyncOperation, so callers get a handle to an operation rather than an immediate result. Skill
 * operations address a skill by soldier id and slot index. Healing and training have Complete and
 * Synchronize calls keyed by soldier id alone.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Core;

public interface ISoldierComponent
{
    IAsyncOperation<SkillOperationEventArgs> LevelUpSoldierSkill(int soldierId, int slotIndex);
    IAsyncOperation<SkillOperationEventArgs> FreeRepairSoldierSkill(int soldierId, int slotIndex);
    IAsyncOperation<SkillOperationEventArgs> RepairSoldierSkill(int soldierId, int slotIndex);
    IAsyncOperation<SkillOperationEventArgs> BuySoldierSkill(int soldierId, int slotIndex);
    IAsyncOperation<SkillOperationEventArgs> SellSoldierSkill(int soldierId, int slotIndex);
    /// <summary>
    /// This operation's result type is plain System.EventArgs, so its result carries no soldier or
    /// skill data, unlike the other operations.
    /// </summary>
    IAsyncOperation<System.EventArgs> ChangeSoldierFighterStatus(int soldierId, bool isFighter);
    IAsyncOperation<SoldierOperationEventArgs> CompleteSoldierHealing(int soldierId);
    IAsyncOperation<SoldierOperationEventArgs> SynchronizeSoldierHealing(int soldierId);
    /// <summary>
    /// Both TrainSoldier and UseSoldierFreeTraining take the same map from BaseParameter to an int
    /// amount for each parameter.
    /// </summary>
    IAsyncOperation<SoldierOperationEventArgs> TrainSoldier(int soldierId, IDictionary<BaseParameter, int> distribution);
    IAsyncOperation<SoldierOperationEventArgs> UseSoldierFreeTraining(int soldierId, IDictionary<BaseParameter, int> distribution);
    IAsyncOperation<SoldierOperationEventArgs> CompleteSoldierTraining(int soldierId);
    IAsyncOperation<SoldierOperationEventArgs> SynchronizeSoldierTraining(int soldierId);
}
