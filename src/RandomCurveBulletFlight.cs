/*
 * Moves a bullet along a wavy path. A straight line from start to end is bent by random offsets at
 * regular spacing, iTween.PointOnPath samples that path each frame, and the bullet is turned to
 * face the next sample. A flight to a target always lasts 0.8 seconds whatever the speed; the
 * speed only sets the velocity reported in both events. A fly-away flight aims at a point 90 units
 * along the velocity and lasts the given duration. StopFlight halts the coroutine without raising
 * FlightFinished.
 */
using System.Collections;
using UnityEngine;

public sealed class RandomCurveBulletFlight : BulletFlight
{
    private const float FLY_AWAY_DISTANCE_FACTOR = 90f;

    [SerializeField]
    private AnimationCurve flightDeviationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    [SerializeField]
    private float maxFlightDeviation = 5f;

    [SerializeField]
    private float bendsDistance = 2.5f;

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
        flightRoutine = this.StartCoroutine(FlightToTargetRoutine(transform, endPosition, startSpeed, maxFlightDeviation));
    }

    public override void StartFlightToDirection(Vector3 velocity, float duration)
    {
        flightRoutine = this.StartCoroutine(FlightToDirectonRoutine(transform, velocity, duration, maxFlightDeviation));
    }

    public override void StopFlight()
    {
        if (flightRoutine != null)
        {
            StopCoroutine(flightRoutine);
        }
        // isFlying is cleared even if no flight was running, and flightRoutine keeps its last
        // value.
        isFlying = false;
    }

    private IEnumerator FlightToTargetRoutine(Transform bulletTransform, Vector3 endPosition, float startSpeed, float maxDeviation)
    {
        isFlying = true;
        var velocity = (endPosition - bulletTransform.position).normalized * startSpeed;
        OnFlightStarted(new BulletFlightStartedEventArgs(velocity));

        var path = GenerateRandomPath(bulletTransform.position, endPosition, maxDeviation);

        var flightTime = 0.8f;
        var t = 0f;
        while (t <= flightTime)
        {
            // Stays within 0..1, because t is checked against flightTime before it is used.
            var percentage = t / flightTime;
            var position = iTween.PointOnPath(path, percentage);
            // Adding Time.deltaTime to the path fraction gives a look-ahead point for facing. It
            // is clamped so it cannot pass the end of the path.
            var nextPosition = iTween.PointOnPath(path, Mathf.Clamp01(percentage + Time.deltaTime));

            transform.rotation = Quaternion.LookRotation(nextPosition - position);
            transform.position = position;
            yield return null;
            t += Time.deltaTime;
        }

        isFlying = false;

        OnFlightFinished(new BulletFlightFinishedEventArgs(velocity));
    }

    private IEnumerator FlightToDirectonRoutine(Transform bulletTransform, Vector3 velocity, float duration, float maxDeviation)
    {
        isFlying = true;

        // The fly-away distance is fixed at 90 units, so the speed depends on duration alone.
        // Example: a duration of 2 covers 45 units per second.
        var endPosition = bulletTransform.position + velocity.normalized * FLY_AWAY_DISTANCE_FACTOR;
        var path = GenerateRandomPath(bulletTransform.transform.position, endPosition, maxDeviation);

        var t = 0f;
        while (t < duration)
        {
            var percentage = t / duration;
            var position = iTween.PointOnPath(path, percentage);
            var nextPosition = iTween.PointOnPath(path, Mathf.Clamp01(percentage + Time.deltaTime));

            transform.rotation = Quaternion.LookRotation(nextPosition - position);
            transform.position = position;
            yield return null;
            t += Time.deltaTime;
        }

        isFlying = false;
        OnFlightFinished(new BulletFlightFinishedEventArgs(velocity));
    }

    private Vector3[] GenerateRandomPath(Vector3 start, Vector3 end, float maxFlightDeviation)
    {
        var path = new System.Collections.Generic.List<Vector3>();
        path.Add(start);

        var length = Vector3.Distance(start, end);
        var direction = (end - start).normalized;

        // Bends are placed every bendsDistance along the line and stop at least bendsDistance
        // before the end. Example: length 10 and bendsDistance 2.5 give bends at 2.5 and 5, so the
        // path has four points. A length of 5 or less leaves only the start and end points.
        for (var l = bendsDistance; l + bendsDistance < length; l += bendsDistance)
        {
            Vector3 basePosition = start + direction * l;
            // Offset size follows flightDeviationCurve over the fraction of the line travelled.
            // World X is zeroed and Y is made non-negative, so bends only rise or shift along
            // world Z.
            var maxDeviation = Random.onUnitSphere * maxFlightDeviation * flightDeviationCurve.Evaluate(l / length);
            maxDeviation.x = 0;
            maxDeviation.y = Mathf.Abs(maxDeviation.y);
            path.Add(basePosition + maxDeviation);
        }

        path.Add(end);
        return path.ToArray();
    }
}
