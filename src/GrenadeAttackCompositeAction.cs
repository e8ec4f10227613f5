/*
 * Plays one grenade attack from the battle log. The soldier turns toward the victim, plays an
 * attack animation and the grenade's sound, and waits out the flight. It then shows the burst at
 * the victim, applies the damage log, and waits for the executor's animation before Finish. The
 * whole sequence runs in ExecuteCoroutine, and the action ends only when Finish is reached.
 */
using System.Collections;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// A grenade thrown or launched at the victim: the soldier fires its grenade, and when it bursts
/// every victim of the log takes its damage.
/// </summary>
public sealed class GrenadeAttackCompositeAction : BattleAction
{
    /// <summary>
    /// Seconds the grenade flies.
    /// </summary>
    private const float FLIGHT_DURATION = 0.6f;

    private readonly SoldierIdentity victimIdentity;
    private readonly DamageLog damageLog;
    private readonly WeaponAttackInfo grenadeAttackInfo;
    private readonly WeaponName executorWeapon;

    public GrenadeAttackCompositeAction(
        SoldierIdentity executorIdentity,
        Grid grid,
        SoldierIdentity victimIdentity,
        DamageLog damageLog,
        ActionName actionName,
        WeaponName grenadeWeapon,
        WeaponName executorWeapon,
        WeaponAttackType attackType)
        : base(executorIdentity, grid, actionName)
    {
        this.victimIdentity = victimIdentity;
        this.damageLog = damageLog;
        this.executorWeapon = executorWeapon;
        // The grenade weapon and the attack type go into one info object. The sound key, the burst
        // effect and the damage all read from it.
        grenadeAttackInfo = new WeaponAttackInfo(grenadeWeapon, attackType);
        DebugInfo = string.Format("Combined {0} with {1} at {2}", DebugInfo, grenadeAttackInfo, victimIdentity);
    }

    protected override IEnumerator ExecuteCoroutine()
    {
        BattleSoldierView executor = Executor;
        // GetSoldier returns null when no soldier with that identity stands on the grid. In that
        // case the executor does not turn and no burst is shown, but the damage from the log is
        // still applied.
        BattleSoldierView victim = Grid.GetSoldier(victimIdentity);
        if (victim != null)
        {
            Face(executor, victim.transform.position);
        }

        IAnimLibrary animLibrary = executor.AnimLibrary;
        if (animLibrary != null)
        {
            // A grenade launched from the soldier's own weapon is its secondary attack.
            if (executorWeapon == grenadeAttackInfo.WeaponName)
            {
                animLibrary.Attack();
            }
            else
            {
                animLibrary.SecondaryAttack();
            }
        }

        var audioController = PersistentGenericSingleton<AudioController>.Instance;
        if (audioController != null)
        {
            audioController.PlayBattleSfx(AudioKeys.GetWeaponAttackSFXByWeapon(grenadeAttackInfo, 1), executor.transform);
        }

        // Damage and the burst wait for the flight time, 0.6 seconds, so they land when the
        // grenade arrives rather than when it is thrown.
        yield return new WaitForSeconds(FLIGHT_DURATION);

        var effects = BulletHitEffectsManager.Instance;
        if (effects != null && victim != null)
        {
            effects.PlayHitEnvironmentFx(grenadeAttackInfo, new PivotInfo(victim.transform, false));
        }

        ApplyDamage(damageLog, grenadeAttackInfo);
        yield return WaitForAnimation(executor);
        Finish();
    }
}
