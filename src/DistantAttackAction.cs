using System.Collections;
using System.Linq;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// A shot from afar: the soldier turns to the victim and fires; the bullets carry the damage of
/// the log to the victims.
/// </summary>
public sealed class DistantAttackAction : BattleAction
{
    private readonly BattleSoldierView victim;
    private readonly DamageLog damageLog;
    private readonly WeaponAttackInfo weaponAttackInfo;

    public DistantAttackAction(
        SoldierIdentity executorIdentity,
        Grid grid,
        ActionName actionName,
        BattleSoldierView victim,
        DamageLog damageLog,
        WeaponName weaponName,
        WeaponAttackType attackType)
        : base(executorIdentity, grid, actionName)
    {
        this.victim = victim;
        this.damageLog = damageLog;
        weaponAttackInfo = new WeaponAttackInfo(weaponName, attackType);
        DebugInfo = string.Format("{0} with {1} at {2}", DebugInfo, weaponAttackInfo, victim != null ? victim.Identity.ToString() : "nobody");
    }

    protected override IEnumerator ExecuteCoroutine()
    {
        BattleSoldierView executor = Executor;
        if (victim != null)
        {
            Face(executor, victim.transform.position);
        }

        IAnimLibrary animLibrary = executor.AnimLibrary;
        if (animLibrary != null)
        {
            if (weaponAttackInfo.IsPrimaryAttack)
            {
                animLibrary.Attack();
            }
            else
            {
                animLibrary.SecondaryAttack();
            }
        }

        DamageLogItem victimDamage = damageLog != null && damageLog.Items != null
            ? damageLog.Items.FirstOrDefault(i => victim != null && i.Victim == victim.Identity)
            : null;

        // The avatar holds the launcher of the weapon in hand; a weapon change replaces the avatar.
        BulletLauncher launcher = executor.Avatar != null ? executor.Avatar.BulletLauncher : executor.BulletLauncher;
        if (launcher != null && victim != null && victimDamage != null)
        {
            bool isShot = false;
            var shootingParameters = new WeaponShootingParameters(ExecutorIdentity, weaponAttackInfo, victimDamage);
            launcher.Shoot(shootingParameters, victim, () => isShot = true);
            while (!isShot)
            {
                yield return null;
            }

            // The bullets dealt the victim's damage; the other victims (splash) take theirs now.
            var others = new DamageLog(damageLog.Items.Count);
            foreach (var item in damageLog.Items.Where(i => i != victimDamage))
            {
                others.AddItem(item);
            }

            ApplyDamage(others, weaponAttackInfo);
        }
        else
        {
            ApplyDamage(damageLog, weaponAttackInfo);
        }

        yield return WaitForAnimation(executor);
        Finish();
    }
}
