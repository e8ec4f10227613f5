/*
 * Fires a hook along a StraightBulletFlight, draws a rope from the launcher to it, and reels it
 * back if it struck a soldier. Initialize must run before Launch, because it stores the launcher
 * as spawnPoint, stores the target and prepares the bullet's hit data. A trigger contact with a
 * BattleSoldierView marks the hook as collided, and the hit event then parents the hook to that
 * soldier's foot bone. When impact ends, the hook flies back to spawnPoint, raises Finished and
 * reattaches to the launcher. The rope spline is rebuilt every LateUpdate from FlightStarted until
 * the return flight finishes.
 */
using System;
using PicoGames.QuickRopes;
using UnityEngine;

public sealed class Hook : MonoBehaviour
{
    private const float HOOK_RETURN_SPEED = 80;

    [SerializeField]
    private Bullet hook;

    [SerializeField]
    private StraightBulletFlight bulletFlight;

    [SerializeField]
    private QuickRope quickRope;

    private bool isCollided;
    private BattleSoldierView hitedSoldier;
    private Transform spawnPoint;

    private bool isFlightStarted;

    private Vector3 targetPosition;

    public event Action Finished;

    public void Initialize(Vector3 target, WeaponShootingParameters shootingParameters, Transform launcherTransform)
    {
        spawnPoint = launcherTransform;
        targetPosition = target;
        var hit = new BulletHit(Grid.Instance,
                                BulletHitEffectsManager.Instance,
                                PersistentGenericSingleton<AudioController>.Instance,
                                hook.transform,
                                shootingParameters.AttackDamage.ShotDamages,
                                shootingParameters.WeaponAttackInfo,
                                shootingParameters.Attacker);

        hook.Initialize(hit, shootingParameters.WeaponAttackInfo);
    }

    public void Launch()
    {
        hook.Launch(targetPosition);
        // Detaching from the launcher lets the hook move in world space, independent of how the
        // launcher moves.
        transform.parent = null;
        transform.localRotation = Quaternion.identity;
    }

    private void Awake()
    {
        hook.BulletImpactFinished += Hook_BulletImpactFinished;
        hook.BulletHitTheTarget += Hook_BulletHitTheTarget;
        bulletFlight.FlightStarted += Hook_FlightStarted;

        ResetTransform();
    }

    /// <summary>
    /// Runs in LateUpdate, after coroutines have moved the hook this frame, so the rope's second
    /// control point matches the hook's current position.
    /// </summary>
    private void LateUpdate()
    {
        if (isFlightStarted)
        {
            quickRope.Spline.SetControlPoint(0, spawnPoint.position, Space.World);
            quickRope.Spline.SetControlPoint(1, transform.position, Space.World);
            quickRope.Generate();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        var soldier = other.GetComponent<BattleSoldierView>();
        if (soldier)
        {
            isCollided = true;
            hitedSoldier = soldier;
        }
    }

    private void ResetTransform()
    {
        transform.localRotation = Quaternion.identity;
        transform.localPosition = Vector3.zero;
    }

    private void Hook_FlightStarted(BulletFlightStartedEventArgs e)
    {
        isFlightStarted = true;
    }

    private void Hook_BulletHitTheTarget(BulletHitTargetEventArgs e)
    {
        if (isCollided)
        {
            transform.parent = hitedSoldier.Avatar.FootsBone;
        }
    }

    private void Hook_BulletImpactFinished(Bullet bullet)
    {
        if (isCollided)
        {
            // Subscribed only here, just before the return flight starts, and the handler removes
            // itself, so the finishing logic runs once per return. If no soldier was recorded, no
            // return flight starts and this class never raises Finished.
            bulletFlight.FlightFinished += BulletFlight_FlightFinished;

            transform.parent = null;
            transform.localRotation = Quaternion.identity;
            bulletFlight.StartFlightToTarget(spawnPoint.position, HOOK_RETURN_SPEED);
        }
    }

    private void BulletFlight_FlightFinished(BulletFlightFinishedEventArgs e)
    {
        bulletFlight.FlightFinished -= BulletFlight_FlightFinished;

        // Finished is raised before the flags and parent are reset.
        OnFinished();
        isFlightStarted = false;
        isCollided = false;
        transform.parent = spawnPoint;

        // The rope is rebuilt once here because LateUpdate stops updating it once isFlightStarted
        // is cleared. It uses the end-of-flight position, before ResetTransform snaps the hook to
        // the launcher's origin.
        quickRope.Spline.SetControlPoint(0, spawnPoint.position, Space.World);
        quickRope.Spline.SetControlPoint(1, transform.position, Space.World);
        quickRope.Generate();

        ResetTransform();
    }

    private void OnFinished()
    {
        var handler = Finished;
        if (handler != null)
        {
            handler();
        }
    }
}
