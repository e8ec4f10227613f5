using System;

/// <summary>
/// Data of a soldier slot tapped by the player.
/// </summary>
public sealed class SoldierSlotSelectedEventArgs : EventArgs
{
    /// <summary>
    /// Initializes the data.
    /// </summary>
    /// <param name="slot">The tapped slot.</param>
    public SoldierSlotSelectedEventArgs(SoldierSlot slot)
    {
        this.Slot = slot;
    }

    /// <summary>
    /// Gets the tapped slot.
    /// </summary>
    public SoldierSlot Slot { get; private set; }
}
