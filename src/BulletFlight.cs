/*
 * Base for components that animate a projectile. Subclasses implement the two start modes and
 * StopFlight, and report progress only through FlightStarted and FlightFinished, which are raised
 * by the protected helpers below.
 */
using System;
using UnityEngine;

public abstract class BulletFlight : MonoBehaviour
{
    public abstract bool IsFlying { get; }

    public event Action<BulletFlightFinishedEventArgs> FlightFinished;

    public event Action<BulletFlightStartedEventArgs> FlightStarted;

    public abstract void StartFlightToTarget(Vector3 endPosition, float startSpeed);

    public abstract void StartFlightToDirection(Vector3 velocity, float duration);

    public abstract void StopFlight();

    protected void OnFlightFinished(BulletFlightFinishedEventArgs e)
    {
        // The local copy is a snapshot, so a handler removed between the null check and the call
        // cannot cause a null reference.
        var handler = FlightFinished;
        if (handler != null)
        {
            handler(e);
        }
    }

    protected void OnFlightStarted(BulletFlightStartedEventArgs e)
    {
        var handler = FlightStarted;
        if (handler != null)
        {
            handler(e);
        }
    }
}
