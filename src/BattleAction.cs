using System;
using System.Collections;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// One step of the battle log as the battlefield plays it: a soldier on the grid acts, and the step
/// raises Finished when its animations are over. What happened comes from the server's log; the
/// step only shows it.
/// </summary>
public abstract class BattleAction : IExecutable
{
    /// <summary>
    /// Seconds a step waits for an animation that never reports its end.
    /// </summary>
    protected const float ANIMATION_TIMEOUT = 3f;

    private bool isFinished;

    protected BattleAction(SoldierIdentity executorIdentity, Grid grid, ActionName actionName)
    {
        ExecutorIdentity = executorIdentity;
        Grid = grid;
        ActionName = actionName;
        DebugInfo = string.Format("{0} by {1}", actionName, executorIdentity);
    }

    public event Action Finished;

    /// <summary>
    /// Gets a value indicating whether the step is over at once; steps with animations are not.
    /// </summary>
    public virtual bool IsQuick
    {
        get { return false; }
    }

    public string DebugInfo { get; set; }

    public SoldierIdentity ExecutorIdentity { get; private set; }

    public ActionName ActionName { get; private set; }

    protected Grid Grid { get; private set; }

    /// <summary>
    /// Gets the acting soldier's view, or null when it is not on the field.
    /// </summary>
    protected BattleSoldierView Executor
    {
        get { return Grid != null ? Grid.GetSoldier(ExecutorIdentity) : null; }
    }

    public void Execute()
    {
        isFinished = false;
        if (Grid == null || Executor == null)
        {
            Finish();
            return;
        }

        Grid.StartCoroutine(ExecuteCoroutine());
    }

    protected abstract IEnumerator ExecuteCoroutine();

    /// <summary>
    /// Turns the soldier to the point, upright: the point is taken at the soldier's own height.
    /// </summary>
    protected static void Face(BattleSoldierView soldier, Vector3 point)
    {
        point.y = soldier.transform.position.y;
        soldier.transform.LookAt(point, Vector3.up);
    }

    /// <summary>
    /// Shows on the victims the damage of the log: each takes its damage, reacts to it, and dies of
    /// it when the log says the damage was fatal.
    /// </summary>
    protected void ApplyDamage(DamageLog damageLog, WeaponAttackInfo weaponAttackInfo)
    {
        if (damageLog == null || damageLog.Items == null)
        {
            return;
        }

        foreach (var item in damageLog.Items)
        {
            BattleSoldierView victim = Grid.GetSoldier(item.Victim);
            if (victim == null || !victim.IsAlive)
            {
                continue;
            }

            DamageEffectName effectName = GetEffectName(item);
            BattleHintHelper.ShowDamageHint(victim.transform, item);
            victim.ApplyDamage(item.Amount);
            if (item.IsFatal || item.IsMortal || !victim.IsAlive)
            {
                victim.SufferingDeath(weaponAttackInfo, effectName, item.IsCritical);
            }
            else
            {
                victim.Suffer(weaponAttackInfo, item.IsCritical);
            }
        }
    }

    /// <summary>
    /// Waits until the soldier's animation reports its end, or the timeout passes.
    /// </summary>
    protected IEnumerator WaitForAnimation(BattleSoldierView soldier)
    {
        IAnimLibrary animLibrary = soldier != null ? soldier.AnimLibrary : null;
        if (animLibrary == null)
        {
            yield break;
        }

        bool isDone = false;
        Action handler = () => isDone = true;
        animLibrary.AnimationFinished += handler;
        float waited = 0f;
        while (!isDone && waited < ANIMATION_TIMEOUT)
        {
            waited += Time.deltaTime;
            yield return null;
        }

        animLibrary.AnimationFinished -= handler;
    }

    protected void Finish()
    {
        if (isFinished)
        {
            return;
        }

        isFinished = true;
        var handler = Finished;
        if (handler != null)
        {
            handler();
        }
    }

    private static DamageEffectName GetEffectName(DamageLogItem item)
    {
        if (item.Effects != null)
        {
            foreach (var effect in item.Effects)
            {
                if (effect.Name == DamageEffectName.InstantKarma)
                {
                    return effect.Name;
                }
            }
        }

        return DamageEffectName.None;
    }
}
