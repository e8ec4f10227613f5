/*
 * Asynchronous army and arsenal operations. Each returns an IAsyncOperation whose event-args type
 * names what the caller gets back. Arsenal operations address a skill by slot index, and soldier
 * operations address a soldier by id.
 */
using Dranera.Unity.Common.Core;

public interface IArmyComponent
{
    IAsyncOperation<ArmyEventArgs> DeleteSoldier(int id);

    IAsyncOperation<SkillOperationEventArgs> FreeArsenalRepairSkill(int slotIndex);

    IAsyncOperation<SkillOperationEventArgs> PaidArsenalRepairSkill(int slotIndex);

    IAsyncOperation<SkillOperationEventArgs> SellArsenalSkill(int slotIndex);

    IAsyncOperation<SkillOperationEventArgs> LevelUpArsenalSkill(int slotIndex);

    IAsyncOperation<PlayerEventArgs> UnlockArsenalExtraSlots();

    /// <summary>
    /// Takes a soldier's skill slots and the arsenal's slots in one call, so both sides are
    /// described together.
    /// </summary>
    IAsyncOperation<System.EventArgs> SynchronizeSkills(int soldierId, System.Collections.Generic.IEnumerable<SkillSlot> soldierSkills, System.Collections.Generic.IEnumerable<SkillSlot> arsenalSkills);

    IAsyncOperation<SkillSlotOperationEventArgs> CollectArsenalTemporarySkill(int skillIndex);

    /// <summary>
    /// Takes the new order of the soldiers as an array of indices.
    /// </summary>
    IAsyncOperation<System.EventArgs> SynchronizeSoldiersIndices(int[] newIndices);

    IAsyncOperation<ApplyAdRewardEventArgs> RepairSkillsWithAds(Dranera.PocketTroopers.Common.AdsProviderType providerType, BrokenSkill[] soldiersSkillsData);

    IAsyncOperation<ResetTrainingsOperationEventArgs> ResetSoldierTraining(int soldierId);
}
