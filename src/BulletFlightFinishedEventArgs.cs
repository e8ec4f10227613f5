using System;
using UnityEngine;

/// <summary>
/// Tells that a bullet's flight has ended, and its velocity at that moment, so a bullet that
/// missed can fly on in the same direction.
/// </summary>
public sealed class BulletFlightFinishedEventArgs : EventArgs
{
    public BulletFlightFinishedEventArgs(Vector3 momentaryVelocity)
    {
        MomentaryVelocity = momentaryVelocity;
    }

    /// <summary>
    /// The bullet's velocity when the flight ended.
    /// </summary>
    public Vector3 MomentaryVelocity { get; private set; }
}
