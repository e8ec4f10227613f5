/*
 * Moves a transform along a gravity arc that passes through a target point, one frame at a time in
 * a coroutine. The target variant passes in an end point and a launch speed. The direction variant
 * first predicts where a projectile with the given velocity would be after duration, then aims at
 * that point. FlightCoroutine finds the lower launch angle that reaches the target at that speed,
 * raises FlightStarted with the launch velocity, and writes positions from the closed-form
 * trajectory each frame. It then raises FlightFinished with the velocity at the computed flight
 * time. StopFlight uses flightRoutine and isFlying to cancel a running flight.
 */
using System.Collections;
using UnityEngine;

public sealed class ArcBulletFlight : BulletFlight
{
    /// <summary>
    /// The angle solver and the per-frame position and velocity formulas all use this value, so the
    /// arc that is drawn matches the arc that was solved for.
    /// </summary>
    private const float GRAVITY_ACCELERATION = 9.8f;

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
        flightRoutine = this.StartCoroutine(FlightCoroutine(transform, endPosition, startSpeed));
    }

    public override void StartFlightToDirection(Vector3 velocity, float duration)
    {
        float startSpeed = velocity.magnitude;

        Vector3 startPosition = transform.position;
        float flightXMagnitude = duration * velocity.x;
        // Vertical drop is vy·t − g·t²/2. Example: velocity (10, 0, 0) and duration 1 give an end
        // point 10 ahead and 4.9 lower. The coroutine then solves its own angle for speed 10, so
        // the arc does not have to start along the given velocity.
        float flightYMagnitude = (velocity.y * duration) - GRAVITY_ACCELERATION / 2 * (duration * duration);
        float flightZMagnitude = duration * velocity.z;
        Vector3 endPosition = startPosition + new Vector3(flightXMagnitude, flightYMagnitude, flightZMagnitude);

        flightRoutine = this.StartCoroutine(FlightCoroutine(transform, endPosition, startSpeed));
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

    private static Vector3 GetPositionDelta(float time, VectorProjections velocityProjections, Vector3 unitVectorXZ)
    {
        float deltaXZ = time * velocityProjections.XZProjectionMagnitude;
        float deltaY = time * velocityProjections.YProjection - GRAVITY_ACCELERATION / 2 * (time * time);
        Vector3 result = deltaXZ * unitVectorXZ;
        result.y = deltaY;
        return result;
    }

    private static Vector3 GetXZNormalizedProjection(Vector3 direction)
    {
        return direction.AddY(-direction.y).normalized;
    }

    private static Vector3 GetMomentaryVelocity(float time, VectorProjections velocityProjections, Vector3 unitVectorXZ)
    {
        var vertical = new Vector3(0f, velocityProjections.YProjection - GRAVITY_ACCELERATION * time, 0f);
        var horizontal = unitVectorXZ * velocityProjections.XZProjectionMagnitude;
        var momentum = vertical + horizontal;
        return momentum;
    }

    private IEnumerator FlightCoroutine(Transform bulletTransform, Vector3 endPosition, float startSpeed)
    {
        float startTime = Time.time;
        Vector3 startPosition = bulletTransform.position;
        Vector3 targetDelta = endPosition - startPosition;
        VectorProjections projections = new VectorProjections(targetDelta);

        VectorProjections grenadeVelocityProjections = GetStartVelocityProjections(projections.XZProjectionMagnitude,
                                                                                   projections.YProjection,
                                                                                   startSpeed);

        // Horizontal distance divided by horizontal launch speed; the arc's height at that time is
        // wherever the trajectory puts it.
        float flightTime = projections.XZProjectionMagnitude / grenadeVelocityProjections.XZProjectionMagnitude;
        Vector3 xzNormalizedProjection = GetXZNormalizedProjection(targetDelta);
        Vector3 momentaryVelocity = GetMomentaryVelocity(0f, grenadeVelocityProjections, xzNormalizedProjection);

        isFlying = true;
        OnFlightStarted(new BulletFlightStartedEventArgs(momentaryVelocity));

        float time;
        // Elapsed time is measured from startTime, taken before the first yield, and positions
        // come from the formula rather than from summing steps, so frame rate does not change the
        // path.
        while ((time = Time.time - startTime) < flightTime)
        {
            Vector3 delta = GetPositionDelta(time, grenadeVelocityProjections, xzNormalizedProjection);
            bulletTransform.position = startPosition + delta;
            yield return null;
        }

        // Evaluated at flightTime, so the finished event carries the descending velocity at the
        // end of the arc rather than the launch velocity.
        momentaryVelocity = GetMomentaryVelocity(flightTime, grenadeVelocityProjections, xzNormalizedProjection);
        BulletFlightFinishedEventArgs eventArgs = new BulletFlightFinishedEventArgs(momentaryVelocity);

        flightRoutine = null;
        isFlying = false;
        OnFlightFinished(eventArgs);
    }

    private VectorProjections GetStartVelocityProjections(float deltaX, float deltaY, float startSpeed)
    {
        // Low-angle root of tan θ = (v² − √(v⁴ − g(g·x² + 2y·v²)))/(g·x). Example: v 10, x 5, y 0
        // gives a ≈ 1.779, b ≈ 0.262 and angle ≈ 0.256 rad, and the range v²·sin 2θ/g ≈ 5. A
        // target out of reach at this speed makes the radicand negative, so Mathf.Sqrt returns
        // NaN; x of zero divides by zero.
        float a = 1 / (GRAVITY_ACCELERATION * deltaX) * Mathf.Sqrt(Mathf.Pow(startSpeed, 4) -
                                                                   2 * (GRAVITY_ACCELERATION * deltaY) * Mathf.Pow(startSpeed, 2) -
                                                                   Mathf.Pow(GRAVITY_ACCELERATION, 2) * deltaX * deltaX);
        float b = Mathf.Pow(startSpeed, 2) / (GRAVITY_ACCELERATION * deltaX) - a;

        float angle = Mathf.Atan(b);
        return new VectorProjections(startSpeed, angle);
    }
}
