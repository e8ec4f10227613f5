using System;
using System.Collections.Generic;

/// <summary>
/// The rewards found in an opened chest, ready to be applied to the player.
/// </summary>
public sealed class ChestOpenedEventArgs : EventArgs
{
    public ChestOpenedEventArgs(IList<ApplicableReward> rewards)
    {
        Rewards = rewards;
    }

    public IList<ApplicableReward> Rewards { get; private set; }
}
