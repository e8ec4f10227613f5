/*
 * Drives a bullet that missed: it flies to the miss point, then keeps flying away along its final
 * velocity, and stops early if its trigger touches the BulletCollision layer. Missed is raised
 * once per run, either when the flight to the target ends or at a collision before that point.
 * MissActionFinished is raised when the fly-away ends or at any collision. The trigger collider is
 * enabled only while the behaviour runs. Handlers on bulletFlight.FlightFinished are chained:
 * reaching the target subscribes the fly-away handler, and each handler removes itself.
 */
using System;
using UnityEngine;

public sealed class MissedBulletBehaviour : MonoBehaviour
{
    [Tooltip("Object, encapsulating logic of visualization of bullet's flight.")]
    [SerializeField]
    private BulletFlight bulletFlight;

    private bool isMissBehaviourEnabled;

    private bool isFlyingAway;

    private WeaponAttackInfo weaponAttackInfo;

    public event Action Missed;

    public event Action MissActionFinished;

    private BulletHitEffectsManager Effects
    {
        get { return Singleton<BulletHitEffectsManager>.Instance; }
    }

    private AudioController AudioController
    {
        get
        {
            return PersistentGenericSingleton<AudioController>.Instance;
        }
    }

    private void Awake()
    {
        SetEnabledCollider(false);
    }

    public void StartMissBehaviour(WeaponAttackInfo weaponAttackInfo, Vector3 target, float bulletSpeed)
    {
        this.weaponAttackInfo = weaponAttackInfo;
        isMissBehaviourEnabled = true;
        SetEnabledCollider(true);

        isFlyingAway = false;
        bulletFlight.FlightFinished += BulletFlight_BulletMissed;
        bulletFlight.StartFlightToTarget(target, bulletSpeed);
    }

    private void OnTriggerEnter(Collider collider)
    {
        // NameToLayer returns -1 for an unknown layer name, which matches no object's layer, so no
        // collision would be handled.
        int layerIndex = LayerMask.NameToLayer("BulletCollision");
        if (isMissBehaviourEnabled &&
            collider.gameObject.layer == layerIndex)
        {
            HandleBulletCollision();
        }
    }

    private void SetEnabledCollider(bool isEnabled)
    {
        var behaviourCollider = this.GetComponent<Collider>();
        if (behaviourCollider)
        {
            // Forced to trigger mode every time, so OnTriggerEnter fires whatever the collider was
            // set to in the scene. Without a Collider this does nothing.
            behaviourCollider.isTrigger = true;
            behaviourCollider.enabled = isEnabled;
        }
    }

    private void HandleBulletCollision()
    {
        SetEnabledCollider(false);
        PlayHitVfx();
        PlayHitSfx();
        // StopFlight removes both finish handlers before stopping. A flight that raises
        // FlightFinished when stopped, such as GrenadeFlight, therefore cannot start a fly-away or
        // finish twice.
        StopFlight();

        // During fly-away, Missed was already raised when the target was reached, so it is not
        // raised again.
        if (!isFlyingAway)
        {
            OnMissed();
        }

        isMissBehaviourEnabled = false;

        OnMissActionFinished();
    }

    private void PlayHitVfx()
    {
        var hitInfo = new PivotInfo(transform, false);

        Effects.PlayHitEnvironmentFx(weaponAttackInfo, hitInfo);
    }

    private void PlayHitSfx()
    {
        AudioController.PlayBattleSfx(AudioKeys.GetTargetHitSFXByWeapon(weaponAttackInfo), transform);
    }

    private void FlyAway(Vector3 bulletVelocity)
    {
        Logger.Log(string.Format("{0}{1} bullet is flying away.", weaponAttackInfo.WeaponName, weaponAttackInfo.AttackType), "BULLET_LAUNCHER", 2);

        float duration = WeaponProperties.GetBulletFlyAwayTime(weaponAttackInfo);
        bulletFlight.FlightFinished += BulletFlight_FlownAway;
        bulletFlight.StartFlightToDirection(bulletVelocity, duration);
    }

    private void StopFlight()
    {
        bulletFlight.FlightFinished -= BulletFlight_BulletMissed;
        bulletFlight.FlightFinished -= BulletFlight_FlownAway;
        bulletFlight.StopFlight();
    }

    private void BulletFlight_BulletMissed(BulletFlightFinishedEventArgs e)
    {
        bulletFlight.FlightFinished -= BulletFlight_BulletMissed;

        // Set before Missed is raised and the fly-away starts, so a collision during the fly-away
        // does not raise Missed a second time.
        isFlyingAway = true;
        OnMissed();
        FlyAway(e.MomentaryVelocity);
    }

    private void BulletFlight_FlownAway(BulletFlightFinishedEventArgs e)
    {
        bulletFlight.FlightFinished -= BulletFlight_FlownAway;

        SetEnabledCollider(false);
        isMissBehaviourEnabled = false;

        OnMissActionFinished();
    }

    private void OnMissed()
    {
        var handler = Missed;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnMissActionFinished()
    {
        var handler = MissActionFinished;
        if (handler != null) 
        {
            handler();
        }
    }
}
