/// <summary>
/// What a dragged skill was dropped on.
/// </summary>
public enum SkillViewDropTarget
{
    /// <summary>
    /// Nothing that takes a skill; the skill may be sold.
    /// </summary>
    Emptiness,

    /// <summary>
    /// Another skill, which the dropped one merges into.
    /// </summary>
    Skill,

    /// <summary>
    /// The grid of skills outside any slot; the skill goes back to its slot.
    /// </summary>
    SkillsGrid,

    /// <summary>
    /// A skill slot.
    /// </summary>
    Slot
}
