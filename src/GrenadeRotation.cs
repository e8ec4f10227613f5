/*
 * Spins a grenade's visual while its BulletFlight is flying, starting on FlightStarted and
 * stopping on FlightFinished. The spin axis is fixed at launch: it is horizontal and perpendicular
 * to the launch velocity, so the object tumbles forward along its path at rotationAngularVelocity
 * degrees per second in world space.
 */
using UnityEngine;

public class GrenadeRotation : MonoBehaviour
{
    [Tooltip("Object, encapsulating logic of visualization of bullet's flight.")]
    [SerializeField]
    private BulletFlight bulletFlight;

    [Tooltip("Absolute value of grenades rotation angular velocity.")]
    [SerializeField]
    private float rotationAngularVelocity = 320f;

    private Transform myTransform;

    private bool isRotating;
    private Vector3 angularVelocityDirection;

    private void Awake()
    {
        myTransform = transform;

        bulletFlight.FlightStarted += BulletFlight_FlightStarted;
        bulletFlight.FlightFinished += BulletFlight_FlightFinished;
    }

    private void Update()
    {
        if (isRotating)
        {
            myTransform.Rotate(angularVelocityDirection, Time.deltaTime * rotationAngularVelocity, Space.World);
        }
    }

    private void StartRotation(Vector3 grenadeMomentaryVelocity)
    {
        // Example: velocity (0, 5, 10) gives up × v = (10, 0, 0), which normalizes to (1, 0, 0), a
        // tumble about world X.
        angularVelocityDirection = Vector3.Cross(Vector3.up, grenadeMomentaryVelocity).normalized;
        isRotating = true;
    }

    private void StopRotation()
    {
        isRotating = false;
    }

    private void BulletFlight_FlightStarted(BulletFlightStartedEventArgs e)
    {
        StartRotation(e.MomentaryVelocity);
    }

    private void BulletFlight_FlightFinished(BulletFlightFinishedEventArgs e)
    {
        StopRotation();
    }
}
