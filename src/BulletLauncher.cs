using System;
using System.Collections;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// Fires a weapon's bullets: one bullet for each shot of the battle log's damage, a short while
/// apart, from the weapon's muzzle to the target. Without a bullet prefab the shots strike the
/// target at once.
/// </summary>
public sealed class BulletLauncher : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Bullet fired for each shot.")]
    private Bullet bulletPrefab;

    [SerializeField]
    [Tooltip("Muzzle the bullets leave from; the launcher itself when not set.")]
    private Transform spawnPoint;

    [SerializeField]
    [Tooltip("Seconds between two shots of a burst.")]
    private float shotsInterval = 0.1f;

    /// <summary>
    /// Fires the attack's shots at the target and calls back when every bullet has struck.
    /// </summary>
    /// <param name="shootingParameters">The attacker, the attack and its damage.</param>
    /// <param name="target">The soldier aimed at.</param>
    /// <param name="finished">Called when every shot is over.</param>
    public void Shoot(WeaponShootingParameters shootingParameters, BattleSoldierView target, Action finished)
    {
        StartCoroutine(ShootCoroutine(shootingParameters, target, finished));
    }

    private IEnumerator ShootCoroutine(WeaponShootingParameters shootingParameters, BattleSoldierView target, Action finished)
    {
        IList<ShotDamage> shots = shootingParameters.AttackDamage != null ? shootingParameters.AttackDamage.ShotDamages : null;
        if (shots == null || shots.Count == 0)
        {
            // A log with no shot detail is one shot of the whole amount, fatal for a mortal item as
            // in BattleAction.ApplyDamage.
            shots = new List<ShotDamage>();
            if (shootingParameters.AttackDamage != null)
            {
                shots.Add(new ShotDamage
                {
                    Amount = shootingParameters.AttackDamage.Amount,
                    IsCritical = shootingParameters.AttackDamage.IsCritical,
                    IsFatal = shootingParameters.AttackDamage.IsFatal || shootingParameters.AttackDamage.IsMortal
                });
            }
        }

        int bulletsInFlight = 0;
        foreach (var shot in shots)
        {
            PlayShotSfx(shootingParameters.WeaponAttackInfo, shots.Count);
            var shotList = new List<ShotDamage> { shot };
            Transform muzzle = spawnPoint != null ? spawnPoint : transform;
            if (bulletPrefab != null && target != null)
            {
                var bullet = (Bullet)Instantiate(bulletPrefab, muzzle.position, muzzle.rotation);
                var hit = new BulletHit(Grid.Instance, BulletHitEffectsManager.Instance, PersistentGenericSingleton<AudioController>.Instance,
                                        bullet.transform, shotList, shootingParameters.WeaponAttackInfo, shootingParameters.Attacker);
                bullet.Initialize(hit, shootingParameters.WeaponAttackInfo);
                bulletsInFlight++;
                bullet.BulletImpactFinished += b =>
                {
                    bulletsInFlight--;
                    Destroy(b.gameObject);
                };
                bullet.Launch(target.transform.position + Vector3.up);
            }
            else if (target != null)
            {
                var hit = new BulletHit(Grid.Instance, BulletHitEffectsManager.Instance, PersistentGenericSingleton<AudioController>.Instance,
                                        target.transform, shotList, shootingParameters.WeaponAttackInfo, shootingParameters.Attacker);
                hit.Apply();
            }

            if (shotsInterval > 0f)
            {
                yield return new WaitForSeconds(shotsInterval);
            }
        }

        while (bulletsInFlight > 0)
        {
            yield return null;
        }

        if (finished != null)
        {
            finished();
        }
    }

    private void PlayShotSfx(WeaponAttackInfo weaponAttackInfo, int shotsCount)
    {
        var audioController = PersistentGenericSingleton<AudioController>.Instance;
        if (audioController != null)
        {
            audioController.PlayBattleSfx(AudioKeys.GetWeaponAttackSFXByWeapon(weaponAttackInfo, shotsCount), transform);
        }
    }
}
