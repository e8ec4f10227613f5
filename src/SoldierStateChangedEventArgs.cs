using System;

/// <summary>
/// Tells which soldier's state changed, with the state the change reports.
/// </summary>
public sealed class SoldierStateChangedEventArgs : EventArgs
{
    public SoldierStateChangedEventArgs(Soldier soldier, SoldierState state)
    {
        Soldier = soldier;
        State = state;
    }

    public Soldier Soldier { get; private set; }

    public SoldierState State { get; private set; }
}
