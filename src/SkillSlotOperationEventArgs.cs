/*
 * Event args that carry one SkillSlot, set once in the constructor.
 */
using System;

public sealed class SkillSlotOperationEventArgs : EventArgs
{
	public SkillSlotOperationEventArgs(SkillSlot skillSlot)
	{
		SkillSlot = skillSlot;
	}

	public SkillSlot SkillSlot { get; private set; }
}
