/*
 * Moves a transform in a straight line at constant speed. StartFlightToDirection turns a velocity
 * and duration into an end point, and one coroutine serves both start modes. Position is linearly
 * interpolated on elapsed time, and FlightFinished carries the same constant velocity that
 * FlightStarted did.
 */
using System.Collections;
using UnityEngine;

public sealed class StraightBulletFlight : BulletFlight
{
    private Coroutine flightRoutine;
    private bool isFlying;

    public override bool IsFlying
    {
        get
        {
            return isFlying;
        }
    }

    public override void StartFlightToTarget(Vector3 endPosition, float startSpeed)
    {
        flightRoutine = this.StartCoroutine(FlightCoroutine(transform.position, endPosition, startSpeed));
    }

    public override void StartFlightToDirection(Vector3 velocity, float duration)
    {
        var startSpeed = velocity.magnitude;

        Vector3 startPosition = transform.position;
        Vector3 bulletEndPosition = startPosition + velocity * duration;

        flightRoutine = this.StartCoroutine(FlightCoroutine(transform.position, bulletEndPosition, startSpeed));
    }

    public override void StopFlight()
    {
        // Stopping leaves the transform where it is and raises no FlightFinished.
        if (flightRoutine != null)
        {
            StopCoroutine(flightRoutine);
            flightRoutine = null;
            isFlying = false;
        }
    }

    private IEnumerator FlightCoroutine(Vector3 startPoint, Vector3 finalPoint, float startSpeed)
    {
        Vector3 positionDelta = finalPoint - startPoint;
        // Example: 20 units at speed 40 take 0.5 s. A speed of zero gives an infinite duration, or
        // NaN if the distance is also zero.
        float flightDuration = positionDelta.magnitude / startSpeed;
        Vector3 currentVelocity = positionDelta.normalized * startSpeed;

        Transform myTransform = transform;

        isFlying = true;
        OnFlightStarted(new BulletFlightStartedEventArgs(currentVelocity));

        float time = 0f;

        while (time < flightDuration)
        {
            // Yielding first keeps the start position for one frame. Clamping t below makes the
            // final frame land exactly on finalPoint.
            yield return null;

            time += Time.deltaTime;

            float t = time / flightDuration;
            t = Mathf.Clamp01(t);

            myTransform.position = startPoint + t * positionDelta;
        }

        // Holds the bullet at finalPoint for one more frame before the finish event is raised.
        yield return null;

        flightRoutine = null;
        isFlying = false;
        OnFlightFinished(new BulletFlightFinishedEventArgs(currentVelocity));
    }
}
