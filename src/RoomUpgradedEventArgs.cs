using System;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Tells which improvement of a room was upgraded.
/// </summary>
public sealed class RoomUpgradedEventArgs : EventArgs
{
    public RoomUpgradedEventArgs(RoomName room, RoomImprovementName upgradedImprovement)
    {
        Room = room;
        UpgradedImprovement = upgradedImprovement;
    }

    public RoomName Room { get; private set; }

    public RoomImprovementName UpgradedImprovement { get; private set; }
}
