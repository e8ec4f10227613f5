using System;

/// <summary>
/// Data of a skill view dropped after a drag: the view, what it was dropped on, the slot it came
/// from and the slot it was dropped into.
/// </summary>
public sealed class SkillDroppedEventArgs : EventArgs
{
    /// <summary>
    /// Initializes the data; the slot the skill came from is read from the view's skill now.
    /// </summary>
    /// <param name="droppedSkillView">The dropped view.</param>
    /// <param name="dropTarget">What the view was dropped on.</param>
    /// <param name="destinationSlotIndex">The slot the view was dropped into, 0 when the target is not a slot or a skill.</param>
    public SkillDroppedEventArgs(SkillView droppedSkillView, SkillViewDropTarget dropTarget, int destinationSlotIndex)
    {
        this.DroppedSkillView = droppedSkillView;
        this.DropTarget = dropTarget;
        this.DestinationSlotIndex = destinationSlotIndex;
        this.DroppedSkillSlotIndex = droppedSkillView.Skill.SlotIndex;
    }

    /// <summary>
    /// Gets the dropped view.
    /// </summary>
    public SkillView DroppedSkillView { get; private set; }

    /// <summary>
    /// Gets what the view was dropped on.
    /// </summary>
    public SkillViewDropTarget DropTarget { get; private set; }

    /// <summary>
    /// Gets the slot the view was dropped into.
    /// </summary>
    public int DestinationSlotIndex { get; private set; }

    /// <summary>
    /// Gets the slot the dropped skill came from.
    /// </summary>
    public int DroppedSkillSlotIndex { get; private set; }
}
