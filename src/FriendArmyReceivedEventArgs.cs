using System;

/// <summary>
/// The soldiers of a friend's army, loaded to be shown.
/// </summary>
public sealed class FriendArmyReceivedEventArgs : EventArgs
{
    public FriendArmyReceivedEventArgs(ISoldier[] soldiers)
    {
        Soldiers = soldiers;
    }

    public ISoldier[] Soldiers { get; private set; }
}
