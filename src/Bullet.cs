using System;
using UnityEngine;

/// <summary>
/// A bullet that flies from a weapon to its target and, on arrival, deals its shot's damage.
/// </summary>
public sealed class Bullet : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Object, encapsulating logic of visualization of bullet's flight.")]
    private BulletFlight bulletFlight;

    [SerializeField]
    [Tooltip("Speed of the bullet at launch.")]
    private float speed = 40f;

    private BulletHit hit;

    private WeaponAttackInfo weaponAttackInfo;

    /// <summary>
    /// Raised when the bullet reaches its target and its hit has been applied.
    /// </summary>
    public event Action<BulletHitTargetEventArgs> BulletHitTheTarget;

    /// <summary>
    /// Raised when everything the bullet does is over.
    /// </summary>
    public event Action<Bullet> BulletImpactFinished;

    /// <summary>
    /// Gives the bullet the hit it deals and the attack it belongs to.
    /// </summary>
    public void Initialize(BulletHit bulletHit, WeaponAttackInfo attackInfo)
    {
        hit = bulletHit;
        weaponAttackInfo = attackInfo;
    }

    /// <summary>
    /// Fires the bullet at the target point; without a flight it strikes at once.
    /// </summary>
    public void Launch(Vector3 target)
    {
        if (bulletFlight == null)
        {
            bulletFlight = GetComponent<BulletFlight>();
        }

        if (bulletFlight == null)
        {
            transform.position = target;
            HitTheTarget();
            return;
        }

        bulletFlight.FlightFinished += BulletFlight_FlightFinished;
        bulletFlight.StartFlightToTarget(target, speed);
    }

    private void BulletFlight_FlightFinished(BulletFlightFinishedEventArgs e)
    {
        bulletFlight.FlightFinished -= BulletFlight_FlightFinished;
        HitTheTarget();
    }

    private void HitTheTarget()
    {
        if (hit != null)
        {
            hit.Apply();
        }

        var hitHandler = BulletHitTheTarget;
        if (hitHandler != null)
        {
            hitHandler(new BulletHitTargetEventArgs(this));
        }

        var finishedHandler = BulletImpactFinished;
        if (finishedHandler != null)
        {
            finishedHandler(this);
        }
    }
}
