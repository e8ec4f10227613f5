using System;

/// <summary>
/// Data of a skill merged into another: the slot the merged skill left and the slot of the skill
/// that took it in.
/// </summary>
public sealed class SkillMergeEventArgs : EventArgs
{
    /// <summary>
    /// Initializes the data.
    /// </summary>
    /// <param name="sourceSkillSlot">The slot of the merged skill.</param>
    /// <param name="destinationSkillSlot">The slot of the skill that took it in.</param>
    public SkillMergeEventArgs(SkillSlot sourceSkillSlot, SkillSlot destinationSkillSlot)
    {
        this.SourceSkillSlot = sourceSkillSlot;
        this.DestinationSkillSlot = destinationSkillSlot;
    }

    /// <summary>
    /// Gets the slot of the merged skill.
    /// </summary>
    public SkillSlot SourceSkillSlot { get; private set; }

    /// <summary>
    /// Gets the slot of the skill that took the merged one in.
    /// </summary>
    public SkillSlot DestinationSkillSlot { get; private set; }
}
