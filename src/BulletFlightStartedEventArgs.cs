using System;
using UnityEngine;

/// <summary>
/// Tells that a bullet has begun to fly, and its velocity at that moment.
/// </summary>
public sealed class BulletFlightStartedEventArgs : EventArgs
{
    public BulletFlightStartedEventArgs(Vector3 momentaryVelocity)
    {
        MomentaryVelocity = momentaryVelocity;
    }

    /// <summary>
    /// The bullet's velocity when the flight started.
    /// </summary>
    public Vector3 MomentaryVelocity { get; private set; }
}
