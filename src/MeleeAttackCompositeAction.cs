using System.Collections;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// A blow in hand-to-hand fight: the soldier runs up to the victim, strikes, and runs back to its
/// cell; the victims take the damage of the log when the blow lands.
/// </summary>
public sealed class MeleeAttackCompositeAction : BattleAction
{
    /// <summary>
    /// Seconds a run to or from the victim takes.
    /// </summary>
    private const float RUN_DURATION = 0.5f;

    /// <summary>
    /// Part of the way to the victim that the soldier runs, so it stops in front of the victim.
    /// </summary>
    private const float APPROACH_PART = 0.75f;

    private readonly SoldierIdentity victimIdentity;
    private readonly Position actorPosition;
    private readonly Position victimPosition;
    private readonly DamageLog damageLog;
    private readonly WeaponAttackInfo weaponAttackInfo;

    public MeleeAttackCompositeAction(
        SoldierIdentity executorIdentity,
        Grid grid,
        SoldierIdentity victimIdentity,
        Position actorPosition,
        Position victimPosition,
        DamageLog damageLog,
        ActionName actionName,
        WeaponName weaponName,
        WeaponAttackType attackType)
        : base(executorIdentity, grid, actionName)
    {
        this.victimIdentity = victimIdentity;
        this.actorPosition = actorPosition;
        this.victimPosition = victimPosition;
        this.damageLog = damageLog;
        weaponAttackInfo = new WeaponAttackInfo(weaponName, attackType);
        DebugInfo = string.Format("Combined {0} with {1} at {2}", DebugInfo, weaponAttackInfo, victimIdentity);
    }

    protected override IEnumerator ExecuteCoroutine()
    {
        BattleSoldierView executor = Executor;
        Vector3 home = Grid.GetCellPosition(actorPosition);
        Vector3 victimPlace = Grid.GetCellPosition(victimPosition);
        Vector3 strikePlace = Vector3.Lerp(home, victimPlace, APPROACH_PART);

        executor.Run(new[] { executor.transform.position, strikePlace }, true, RUN_DURATION);
        yield return new WaitForSeconds(RUN_DURATION);

        BattleSoldierView victim = Grid.GetSoldier(victimIdentity);
        if (victim != null)
        {
            Face(executor, victim.transform.position);
        }

        IAnimLibrary animLibrary = executor.AnimLibrary;
        if (animLibrary != null)
        {
            animLibrary.Attack();
        }

        ApplyDamage(damageLog, weaponAttackInfo);
        yield return WaitForAnimation(executor);

        if (executor.IsAlive)
        {
            executor.Run(new[] { executor.transform.position, home }, false, RUN_DURATION);
            yield return new WaitForSeconds(RUN_DURATION);
            Face(executor, victimPlace);
        }

        Finish();
    }
}
