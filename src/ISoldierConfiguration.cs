/*
 * Extends ISoldierConfigurationBase with the level cap, recruitment data from a rookie and army
 * size, and per-slot unlock levels.
 */
using Dranera.PocketTroopers.Common;

public interface ISoldierConfiguration : ISoldierConfigurationBase
{
    int MaxSoldierLevel { get; }

    SoldierRecruitmentData GetSoldierCreationData(Rookie soldierProfile, int armySize);
    int GetActiveSkillSlotUnlockLevel(int slotIndex);
}
