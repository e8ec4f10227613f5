/*
 * Throws a grenade at a fixed 30-degree elevation and picks the launch speed so that the arc
 * reaches the target, moving it there in a coroutine. The coroutine derives speed and flight time
 * from the target offset, stores the launch velocity and raises FlightStarted. It then writes
 * closed-form positions each frame until the flight time has passed. Normal completion and
 * StopFlight both raise FlightFinished, and both carry the launch velocity. StartFlightToDirection
 * is not supported.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class GrenadeFlight : BulletFlight
{
    private const float THROW_ANGLE = 0.5235988f; // 30 degrees
    private const float GRAVITY_ACCELERATION = 9.8f;

    private Coroutine flightRoutine;

    private bool isFlying;

    /// <summary>
    /// Kept so that StopFlight can still report a velocity after the coroutine that computed it has
    /// been cancelled.
    /// </summary>
    private Vector3 launchVelocity;

    public override bool IsFlying
    {
        get
        {
            return isFlying;
        }
    }

    public override void StartFlightToTarget(Vector3 endPosition, float startSpeed)
    {
        flightRoutine = this.StartCoroutine(FlightCoroutine(transform, endPosition, startSpeed));
    }

    public override void StartFlightToDirection(Vector3 velocity, float duration)
    {
        throw new NotSupportedException();
    }

    public override void StopFlight()
    {
        if (flightRoutine != null)
        {
            StopCoroutine(flightRoutine);
            flightRoutine = null;
            isFlying = false;
            // Unlike the other flights in this set, stopping raises FlightFinished, so listeners
            // such as GrenadeRotation also stop when a flight is interrupted.
            OnFlightFinished(new BulletFlightFinishedEventArgs(launchVelocity));
        }
    }

    private static Vector3 GetXZNormalizedProjection(Vector3 direction)
    {
        Vector3 xzProjection = direction;
        xzProjection.y = 0;
        Vector3 result = xzProjection.normalized;
        return result;
    }

    private static Vector3 GetPositionDelta(float time, VectorProjections velocityProjections, Vector3 unitVectorXZ)
    {
        float deltaXZ = time * velocityProjections.XZProjectionMagnitude;
        float deltaY = time * velocityProjections.YProjection - GRAVITY_ACCELERATION / 2 * (time * time);
        Vector3 result = deltaXZ * unitVectorXZ;
        result.y = deltaY;
        return result;
    }

    private static Vector3 GetMomentaryVelocity(float time, VectorProjections velocityProjections, Vector3 unitVectorXZ)
    {
        var vertical = new Vector3(0f, velocityProjections.YProjection - GRAVITY_ACCELERATION * time, 0f);
        var horizontal = unitVectorXZ * velocityProjections.XZProjectionMagnitude;
        var momentum = vertical + horizontal;
        return momentum;
    }

    private IEnumerator FlightCoroutine(Transform grenadeTransform, Vector3 endPosition, float startSpeed)
    {
        Vector3 startPosition = grenadeTransform.position;
        Vector3 targetDelta = endPosition - startPosition;
        VectorProjections projections = new VectorProjections(targetDelta);

        float targetFlightSpeed = GetStartGrenadeSpeed(projections.XZProjectionMagnitude, projections.YProjection);

        float flightTime = GetGrenadeFlightTime(projections.XZProjectionMagnitude, targetFlightSpeed);
        Vector3 xzNormalizedProjection = GetXZNormalizedProjection(targetDelta);
        var velocityProjections = new VectorProjections(targetFlightSpeed, THROW_ANGLE);

        isFlying = true;

        Vector3 momentaryVelocity = GetMomentaryVelocity(0f, velocityProjections, xzNormalizedProjection);
        launchVelocity = momentaryVelocity;
        OnFlightStarted(new BulletFlightStartedEventArgs(momentaryVelocity));

        float flightStartTime = Time.time;
        float time;
        // Loop exits on the first frame at or past flightTime. The last position written is the
        // previous frame's, so the transform may stop up to one frame of travel short of
        // endPosition.
        while (flightStartTime + flightTime > (time = Time.time))
        {
            Vector3 delta = GetPositionDelta(time - flightStartTime, velocityProjections, xzNormalizedProjection);
            grenadeTransform.position = startPosition + delta;
            yield return null;
        }

        // Evaluated at time zero, so the finished event carries the launch velocity, the same
        // value StopFlight reports.
        momentaryVelocity = GetMomentaryVelocity(0f, velocityProjections, xzNormalizedProjection);
        BulletFlightFinishedEventArgs eventArgs = new BulletFlightFinishedEventArgs(momentaryVelocity);

        flightRoutine = null;
        isFlying = false;
        OnFlightFinished(eventArgs);
    }

    private float GetStartGrenadeSpeed(float deltaX, float deltaY)
    {
        float tanAlpha = Mathf.Tan(THROW_ANGLE);
        float cosAlpha = Mathf.Cos(THROW_ANGLE);

        float denominator = 2 * (tanAlpha * deltaX - deltaY);
        // Uses Physics.gravity rather than GRAVITY_ACCELERATION, so the arc followed in the
        // coroutine hits the target when the project's gravity magnitude is 9.8.
        float numerator = Physics.gravity.magnitude * (deltaX * deltaX);

        // Speed solved from y = x·tanα − g·x²/(2v²·cos²α). Example: x 10, y 0 gives denominator ≈
        // 11.55, numerator 980, and speed ≈ 9.21 / 0.866 ≈ 10.64. A target at or above the
        // 30-degree line makes the denominator zero or negative, giving an infinite or NaN speed.
        float grenadeSpeed = Mathf.Sqrt(numerator / denominator) / cosAlpha;

        return grenadeSpeed;
    }

    private float GetGrenadeFlightTime(float xDelta, float startSpeed)
    {
        // Horizontal distance divided by horizontal speed; with the example above, 10 / (0.866 ·
        // 10.64) ≈ 1.09 s.
        return xDelta / (Mathf.Cos(THROW_ANGLE) * startSpeed);
    }
}
