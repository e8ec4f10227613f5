/*
 * Owns the ordered list of skill slots and performs every change to them: full replacement from
 * server data, single slot or skill updates, swaps, moves and merges. Each successful change
 * raises Changed; placing a skill into an ActiveSkillSlot also raises SkillEquipped, and merges
 * raise SkillMerged. IsStateChanged marks local edits (moves and merges) since the last full
 * Update, and a list of slot indices waiting for skills is cleared per slot by UpdateSlot and
 * entirely by Update.
 */
using Dranera.PocketTroopers.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;

public sealed class SkillsCollection : ISkillsCollection
{
    private readonly List<SkillSlot> skillSlots;
    private readonly List<int> slotsWaitingForSkills;

    public SkillsCollection()
    {
        skillSlots = new List<SkillSlot>();
        slotsWaitingForSkills = new List<int>();
    }

    public event Action Changed;
    public event Action SkillEquipped;
    public event Action<SkillMergeEventArgs> SkillMerged;

    public SkillSlot this[int slotIndex]
    {
        get { return GetSlot(slotIndex); }
    }

    /// <summary>
    /// Set by merges and moves and cleared only by Reset, which runs at the start of Update.
    /// </summary>
    public bool IsStateChanged { get; set; }

    public IList<SkillSlot> SkillSlots
    {
        get { return skillSlots; }
    }

    /// <summary>
    /// Builds a new list on each read, in slot order, leaving out empty slots.
    /// </summary>
    public IList<Skill> Skills
    {
        get
        {
            var skills = new List<Skill>();

            for (var i = 0; i < skillSlots.Count; i++)
            {
                var el = skillSlots[i];
                if (!el.IsEmpty)
                {
                    skills.Add(el.Skill);
                }
            }

            return skills;
        }
    }

    /// <summary>
    /// Returns a copy, so callers cannot change the internal list.
    /// </summary>
    public int[] SlotsWaitingForSkill
    {
        get { return slotsWaitingForSkills.ToArray(); }
    }

    /// <summary>
    /// Unlike the indexer, which throws, an index with no slot counts as empty here.
    /// </summary>
    public bool IsSlotEmpty(int slotIndex)
    {
        var slot = skillSlots.FirstOrDefault(s => s.Index == slotIndex);
        return slot == null || slot.Skill == null;
    }

    public void SwapSkills(SkillSlot slot1, SkillSlot slot2)
    {
        // Both skills are removed before either is set, because SetSkill refuses a skill still
        // linked to a slot.
        var skill1 = slot1.Skill;
        slot1.RemoveSkill();

        var skill2 = slot2.Skill;
        slot2.RemoveSkill();

        slot1.SetSkill(skill2);
        slot2.SetSkill(skill1);

        CheckSkillEquipment(slot1);
        CheckSkillEquipment(slot2);
        OnChanged();
    }

    public SkillsMergeResult Merge(SkillSlot sourceSkillSlot, SkillSlot destinationSkillSlot)
    {
        Logger.Log("TryMerge skills", "SKILLS");
        // Snapshots of both slots are taken before the merge changes the weights, so the result
        // can report the states before and after.
        var sourceSlotPreviousState = (SkillSlot)sourceSkillSlot.Clone();
        var destinationSlotPreviousState = (SkillSlot)destinationSkillSlot.Clone();

        var mergeResultType = destinationSkillSlot.Skill.Merge(sourceSkillSlot.Skill);
        var result = new SkillsMergeResult(mergeResultType, sourceSlotPreviousState, destinationSlotPreviousState, sourceSkillSlot, destinationSkillSlot);
        if (mergeResultType == SkillsMergeResultType.Full)
        {
            sourceSkillSlot.RemoveSkill();
        }

        IsStateChanged = true;

        switch (mergeResultType)
        {
            case SkillsMergeResultType.Full:
            case SkillsMergeResultType.Partial:
                var e = new SkillMergeEventArgs(sourceSkillSlot, destinationSkillSlot);
                OnSkillMerged(e);

                CheckSkillEquipment(destinationSkillSlot);
                OnChanged();
                break;
            case SkillsMergeResultType.Failed:
                break;
        }

        return result;
    }

    public bool TryMoveSkill(SkillSlot from, SkillSlot to)
    {
        if (from.Index == to.Index)
        {
            return false;
        }

        Logger.Log(string.Format("TryMoveSkill from {0} to {1}", from.Index, to.Index), "SKILLS");

        if (!to.IsEmpty)
        {
            Logger.LogWarning(string.Format("Unable to place skill to slot with index {0} because is not empty.", to.Index), "SKILLS");
            return false;
        }

        var tmpSkill = from.Skill;
        from.RemoveSkill();
        to.SetSkill(tmpSkill);

        CheckSkillEquipment(to);
        IsStateChanged = true;
        OnChanged();

        return true;
    }

    /// <summary>
    /// Clears the old slots, the waiting list and IsStateChanged, then keeps the given slot objects
    /// themselves rather than copies.
    /// </summary>
    public void Update(IList<SkillSlot> skillSlots)
    {
        Logger.Log("UpdateSkillCollection", "SKILLS");

        Reset();

        for (var i = 0; i < skillSlots.Count; i++)
        {
            var el = skillSlots[i];
            this.skillSlots.Add(el);
        }

        OnChanged();
    }

    public SkillSlot UpdateSlot(SkillSlot updateSource)
    {
        var targetSlot = GetSlot(updateSource.Index);
        // List.Remove drops only the first occurrence, so an index locked twice stays waiting
        // after one update.
        slotsWaitingForSkills.Remove(targetSlot.Index);
        if (updateSource.IsEmpty)
        {
            targetSlot.RemoveSkill();
        }
        else
        {
            // A clone is needed because the source skill is still linked to the source slot, and
            // SetSkill would throw for it.
            var newSkillClone = (Skill)updateSource.Skill.Clone();
            targetSlot.SetSkill(newSkillClone);
        }

        var activeSlot = targetSlot as ActiveSkillSlot;

        // When the target is an ActiveSkillSlot, the source must be one as well, since this cast
        // throws otherwise.
        if (activeSlot != null)
        {
            activeSlot.State = ((ActiveSkillSlot)updateSource).State;
        }

        OnChanged();

        return targetSlot;
    }

    /// <summary>
    /// Changes the existing Skill object in place, keeping its link to the slot, and only when both
    /// slots hold skills of the same name; otherwise it logs an error and returns the target
    /// untouched.
    /// </summary>
    public SkillSlot UpdateSkill(SkillSlot updateSource)
    {
        SkillSlot targetSlot = GetSlot(updateSource.Index);

        var isValid = !updateSource.IsEmpty && !targetSlot.IsEmpty;

        Skill newSkillCopy = updateSource.Skill;
        Skill oldSkill = targetSlot.Skill;

        if (isValid && newSkillCopy.Name.Equals(oldSkill.Name))
        {
            oldSkill.Update(newSkillCopy.Weight, newSkillCopy.IsBroken);
            OnChanged();
        }
        else
        {
            Logger.LogError("Can't Update skill.", "SKILLS");
        }

        return targetSlot;
    }

    public void LockSlotWaitingForSkill(int index)
    {
        // Duplicates are not checked, so the same index can be added more than once.
        slotsWaitingForSkills.Add(index);
    }

    private void Reset()
    {
        skillSlots.Clear();
        slotsWaitingForSkills.Clear();
        IsStateChanged = false;
    }

    /// <summary>
    /// Throws for an index that has no slot, so the indexer, UpdateSlot and UpdateSkill all require
    /// a known index.
    /// </summary>
    private SkillSlot GetSlot(int slotIndex)
    {
        var slot = skillSlots.FirstOrDefault(item => item.Index == slotIndex);

        if (slot != null)
        {
            return slot;
        }

        throw new InvalidOperationException(string.Format("There is no slot with index {0} in SkillCollection", slotIndex));
    }

    private void CheckSkillEquipment(SkillSlot destinationSlot)
    {
        if (destinationSlot is ActiveSkillSlot)
        {
            OnSkillEquipped();
        }
    }

    private void OnChanged()
    {
        var handler = Changed;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnSkillEquipped()
    {
        var handler = SkillEquipped;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnSkillMerged(SkillMergeEventArgs e)
    {
        var handler = SkillMerged;
        if (handler != null)
        {
            handler(e);
        }
    }
}
