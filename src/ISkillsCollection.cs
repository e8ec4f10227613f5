/*
 * Indexed skill slots holding skills, with moves, swaps and merges between slots; Changed,
 * SkillMerged and SkillEquipped report these edits. Update replaces all slots from a list, while
 * UpdateSlot and UpdateSkill apply one source slot and return a slot.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers;

public interface ISkillsCollection
{
    event Action Changed;

    event Action<SkillMergeEventArgs> SkillMerged;

    event Action SkillEquipped;

    SkillSlot this[int slotIndex] { get; }

    /// <summary>
    /// Settable, so callers can clear the changed flag once they have handled the change.
    /// </summary>
    bool IsStateChanged { get; set; }

    IList<SkillSlot> SkillSlots { get; }

    IList<Skill> Skills { get; }

    int[] SlotsWaitingForSkill { get; }

    bool TryMoveSkill(SkillSlot from, SkillSlot to);

    SkillsMergeResult Merge(SkillSlot sourceSkillSlot, SkillSlot destinationSkillSlot);

    void SwapSkills(SkillSlot slot1, SkillSlot slot2);

    bool IsSlotEmpty(int slotIndex);

    void Update(IList<SkillSlot> skillSlots);

    SkillSlot UpdateSlot(SkillSlot updateSource);

    SkillSlot UpdateSkill(SkillSlot updateSource);
}
