/*
 * Holds at most one skill at a fixed index and keeps the two-way link with it: setting or removing
 * a skill updates the skill's own slot reference, and a skill that is already linked to a slot
 * cannot be set again until it is removed.
 */
using System;

public class SkillSlot : ICloneable
{
    public SkillSlot(int index)
    {
        Index = index;
    }

    public int Index { get; private set; }

    public Skill Skill { get; private set; }

    public bool IsEmpty
    {
        get { return Skill == null; }
    }

    public void SetSkill(Skill skill)
    {
        Logger.Log(string.Format("Set skill {0} to slot {1}", skill != null ? skill.Name.ToString() : "NULL", Index), "SKILLS");

        // This also throws when the skill is already in this very slot, so a skill must be removed
        // before it is set anywhere again.
        if (skill != null && skill.SkillSlot != null)
        {
            throw new InvalidOperationException("Can't set skill to the new slot. The skill is assigned to another slot.");
        }

        if (Skill != null)
        {
            Skill.SetSlot(null);
        }

        Skill = skill;
        if (skill != null)
        {
            skill.SetSlot(this);
        }
    }

    public void RemoveSkill()
    {
        Logger.Log(string.Format("Removing skill {0} from slot {1}", Skill != null ? Skill.Name.ToString() : "NULL", Index), "SKILLS");

        if (Skill != null)
        {
            Skill.SetSlot(null);
            Skill = null;
        }
    }

    /// <summary>
    /// Copies the skill as well, so the clone shares no objects with this slot and can serve as an
    /// independent snapshot.
    /// </summary>
    public virtual object Clone()
    {
        var slotClone = new SkillSlot(Index);
        if (Skill != null)
        {
            var skillClone = (Skill)Skill.Clone();
            slotClone.SetSkill(skillClone);
        }

        return slotClone;
    }
}
