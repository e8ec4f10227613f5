using System;

/// <summary>
/// Tells that the arsenal's extra slots were unlocked, with the arsenal level before and after.
/// </summary>
public sealed class ArsenalExtraSlotsUnlockedEventArgs : EventArgs
{
    public ArsenalExtraSlotsUnlockedEventArgs(int oldLevel, int newLevel)
    {
        OldLevel = oldLevel;
        NewLevel = newLevel;
    }

    public int OldLevel { get; private set; }

    public int NewLevel { get; private set; }
}
