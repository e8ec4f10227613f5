/*
 * Owns a skills collection and sends buy, sell, repair and level-up requests for a slot index,
 * announcing results through its events. Only the buy request returns a bool telling whether it
 * was sent.
 */
using System;
using Dranera.Unity.Common.Core;
using Dranera.PocketTroopers.Common;

public interface ISkillsCollectionOwner
{
    event Action<SkillSlot> SkillPurchased;

    event Action SkillSold;

    event Action SkillsCollectionChanged;

    event Action<SkillOperationEventArgs> LevelUpSkillSucceded;

    ISkillsCollection SkillsCollection { get;}

    bool TrySendBuySkillRequest(int slotIndex);

    void SendSellSkillRequest(int slotIndex);

    void SelfRepairRequest(int slotIndex);

    void MasterRepairRequest(int slotIndex);

    void LevelUpSkillRequest(int slotIndex);
}
