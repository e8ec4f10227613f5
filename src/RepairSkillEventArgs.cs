using System;

/// <summary>
/// A skill the player wants repaired, and the soldier who carries it.
/// </summary>
public sealed class RepairSkillEventArgs : EventArgs
{
    public RepairSkillEventArgs(Skill skill, int solderId)
    {
        Skill = skill;
        SolderId = solderId;
    }

    public Skill Skill { get; private set; }

    public int SolderId { get; private set; }
}
