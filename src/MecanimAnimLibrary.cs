/*
 * Drives a soldier avatar's Mecanim animator and times each animation's end itself rather than
 * reading it back from the animator. Some commands only set a trigger or the levitate bool and
 * report nothing. The others go through Play or PlayAttack, which set a trigger and start a finish
 * routine that waits a configured duration divided by the speed, then raises AnimationFinished.
 * Attacks also raise StartAttacking at once and Attacking part of the way through. Only one finish
 * routine is kept, so starting another stops the pending one and its events never fire.
 */
using System;
using System.Collections;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// The animation library of a soldier's avatar: each command sets a trigger of the avatar's
/// Mecanim animator. Commands that play a whole animation raise AnimationFinished when it is over,
/// and attacks raise StartAttacking when the attack begins and Attacking at the moment the shot or
/// blow goes off.
/// </summary>
public sealed class MecanimAnimLibrary : MonoBehaviour, IAnimLibrary, IAttackEvents
{
    /// <summary>
    /// Hashes are computed once, so each trigger is set by its int hash instead of hashing its name
    /// on every call.
    /// </summary>
    private static readonly int IdleHash = Animator.StringToHash("Idle");
    private static readonly int SteadyHash = Animator.StringToHash("Steady");
    private static readonly int AttackHash = Animator.StringToHash("Attack");
    private static readonly int SecondaryAttackHash = Animator.StringToHash("SecondaryAttack");
    private static readonly int FatalAttackHash = Animator.StringToHash("FatalAttack");
    private static readonly int SufferHash = Animator.StringToHash("Suffer");
    private static readonly int SufferFromFatalAttackHash = Animator.StringToHash("SufferFromFatalAttack");
    private static readonly int VictoryHash = Animator.StringToHash("Victory");
    private static readonly int LevelUpHash = Animator.StringToHash("LevelUp");
    private static readonly int BurnedHash = Animator.StringToHash("Burned");
    private static readonly int DefenselessHash = Animator.StringToHash("Defenseless");
    private static readonly int DeathHash = Animator.StringToHash("Death");
    private static readonly int LieDownHash = Animator.StringToHash("LieDown");
    /// <summary>
    /// Levitate is a bool rather than a trigger: it stays set until EndLevitate clears it, and it
    /// is addressed by name instead of a hash.
    /// </summary>
    private const string LEVITATE_PARAMETER = "Levitate";
    private static readonly int JumpHash = Animator.StringToHash("Jump");
    private static readonly int HideWeaponHash = Animator.StringToHash("HideWeapon");
    private static readonly int InstantKarmaLieDownHash = Animator.StringToHash("InstantKarmaLieDown");
    private static readonly int MoveForwardHash = Animator.StringToHash("MoveForward");
    private static readonly int MoveBackwardHash = Animator.StringToHash("MoveBackward");
    private static readonly int DrinkPotionHash = Animator.StringToHash("DrinkPotion");
    private static readonly int StunHash = Animator.StringToHash("Stun");
    private static readonly int WeaknessHash = Animator.StringToHash("Weakness");
    private static readonly int TeleportationInHash = Animator.StringToHash("TeleportationIn");
    private static readonly int TeleportationOutHash = Animator.StringToHash("TeleportationOut");
    private static readonly int ReloadHash = Animator.StringToHash("Reload");
    private static readonly int KnockbackHash = Animator.StringToHash("Knockback");
    private static readonly int ProvokeHash = Animator.StringToHash("Provoke");
    private static readonly int InstantKarmaHash = Animator.StringToHash("InstantKarma");

    [SerializeField]
    [Tooltip("Seconds an attack animation lasts.")]
    private float attackDuration = 0.8f;

    [SerializeField]
    [Tooltip("Part of the attack animation at which the shot or blow goes off.")]
    private float attackMomentPart = 0.4f;

    [SerializeField]
    [Tooltip("Seconds the reaction to a hit lasts.")]
    private float sufferingDuration = 0.6f;

    [SerializeField]
    [Tooltip("Seconds a burst weapon's hit reaction lasts.")]
    private float longSufferingDuration = 1.2f;

    [SerializeField]
    [Tooltip("Seconds any other single animation (death, victory, jump...) lasts.")]
    private float actionDuration = 1f;

    private Animator animator;

    /// <summary>
    /// Every waited duration is divided by this; SetSpeed keeps it above zero so the division stays
    /// defined.
    /// </summary>
    private float speed = 1f;

    /// <summary>
    /// This fraction, kept in (0, 1] by SetRecoveringNormTime, scales hit reaction durations in
    /// GetSufferingDuration.
    /// </summary>
    private float recoveringNormTime = 1f;

    /// <summary>
    /// Handle of the pending finish routine, or null when none is waiting; RestartFinishing uses it
    /// to stop a routine before replacing it.
    /// </summary>
    private Coroutine finishCoroutine;

    public event Action AnimationFinished;

    public event Action StartAttacking;

    public event Action Attacking;

    public void StartIdle()
    {
        // Trigger-only commands like this one start no finish routine and leave a pending one
        // running, so an earlier animation still reports its end.
        SetTrigger(IdleHash);
    }

    public void StartSteady()
    {
        SetTrigger(SteadyHash);
    }

    public void Attack()
    {
        PlayAttack(AttackHash);
    }

    public void SecondaryAttack()
    {
        PlayAttack(SecondaryAttackHash);
    }

    public void FatalAttack()
    {
        PlayAttack(FatalAttackHash);
    }

    public void Suffer(WeaponName weaponName, WeaponAttackType attackType)
    {
        Play(SufferHash, GetSufferingDuration(weaponName, attackType));
    }

    public void SufferFromFatalAttack(WeaponName weaponName, WeaponAttackType attackType)
    {
        Play(SufferFromFatalAttackHash, GetSufferingDuration(weaponName, attackType));
    }

    public void Victory()
    {
        Play(VictoryHash, actionDuration);
    }

    public void LevelUp()
    {
        Play(LevelUpHash, actionDuration);
    }

    public void BecomeBurned()
    {
        Play(BurnedHash, actionDuration);
    }

    public void BecomeDefenseless()
    {
        Play(DefenselessHash, actionDuration);
    }

    public void Death()
    {
        Play(DeathHash, actionDuration);
    }

    public void LieDown()
    {
        Play(LieDownHash, actionDuration);
    }

    public void StartLevitate()
    {
        SetBool(LEVITATE_PARAMETER, true);
    }

    public void EndLevitate()
    {
        SetBool(LEVITATE_PARAMETER, false);
    }

    public void Jump()
    {
        Play(JumpHash, actionDuration);
    }

    public void HideWeapon()
    {
        SetTrigger(HideWeaponHash);
    }

    public void InstantKarmaLieDown()
    {
        Play(InstantKarmaLieDownHash, actionDuration);
    }

    /// <summary>
    /// Sets how many times faster than normal the animations play; their durations shrink alike.
    /// </summary>
    public void SetSpeed(float speed)
    {
        // Zero or a negative value falls back to 1. For example, 2 halves the one-second action
        // wait to 0.5 seconds.
        this.speed = speed > 0f ? speed : 1f;
    }

    /// <summary>
    /// Sets the part of a hit reaction after which the soldier has recovered, from 0 to 1.
    /// </summary>
    public void SetRecoveringNormTime(float recoveringNormTime)
    {
        // Values above 0 are clamped to at most 1, and zero, negative and NaN inputs fall back to
        // 1. For example, 1.7 becomes 1 and 0.5 stays 0.5.
        this.recoveringNormTime = recoveringNormTime > 0f ? Mathf.Clamp01(recoveringNormTime) : 1f;
    }

    public void MoveForward()
    {
        SetTrigger(MoveForwardHash);
    }

    public void MoveBackward()
    {
        SetTrigger(MoveBackwardHash);
    }

    public void DrinkPotion()
    {
        Play(DrinkPotionHash, actionDuration);
    }

    public void StartStun()
    {
        SetTrigger(StunHash);
    }

    public void StartWeakness()
    {
        SetTrigger(WeaknessHash);
    }

    public void TeleportationIn()
    {
        Play(TeleportationInHash, actionDuration);
    }

    public void TeleportationOut()
    {
        Play(TeleportationOutHash, actionDuration);
    }

    public void Reload()
    {
        Play(ReloadHash, actionDuration);
    }

    public void Knockback()
    {
        Play(KnockbackHash, actionDuration);
    }

    /// <summary>
    /// Burst weapons keep the victim reacting longer than single shots.
    /// </summary>
    public float GetSufferingDuration(WeaponName weapon, WeaponAttackType attackType)
    {
        bool isBurst = WeaponProperties.IsSufferBeforeDeath(new WeaponAttackInfo(weapon, attackType));
        // With the defaults, a weapon and attack type for which IsSufferBeforeDeath holds gives
        // 1.2 s, and any other gives 0.6 s; a recovering part of 0.5 at speed 2 turns 0.6 into 0.6
        // × 0.5 / 2 = 0.15 s.
        return (isBurst ? longSufferingDuration : sufferingDuration) * recoveringNormTime / speed;
    }

    public void Provoke()
    {
        Play(ProvokeHash, actionDuration);
    }

    public void InstantKarma()
    {
        Play(InstantKarmaHash, actionDuration);
    }

    private Animator Animator
    {
        get
        {
            if (animator == null)
            {
                // GetComponentInChildren searches this object too, and the lookup is retried while
                // nothing is found. Without an animator the commands change nothing on screen, but
                // Play and PlayAttack still raise their events on time.
                animator = GetComponentInChildren<Animator>();
            }

            return animator;
        }
    }

    private void SetTrigger(int hash)
    {
        if (Animator != null)
        {
            Animator.SetTrigger(hash);
        }
    }

    private void SetBool(string name, bool value)
    {
        if (Animator != null)
        {
            Animator.SetBool(name, value);
        }
    }

    /// <summary>
    /// Starts the animation and raises AnimationFinished when it is over; a new animation cuts
    /// the previous one short.
    /// </summary>
    private void Play(int hash, float duration)
    {
        SetTrigger(hash);
        RestartFinishing(FinishAfter(duration / speed, 0f, false));
    }

    private void PlayAttack(int hash)
    {
        SetTrigger(hash);
        // StartAttacking is raised synchronously, before the attack's finish routine is started.
        OnStartAttacking();
        float duration = attackDuration / speed;
        // At speed 1 with the defaults, Attacking fires 0.8 × 0.4 = 0.32 s in and
        // AnimationFinished 0.8 s in; at speed 2 they fire at 0.16 s and 0.4 s.
        RestartFinishing(FinishAfter(duration, duration * attackMomentPart, true));
    }

    private void RestartFinishing(IEnumerator routine)
    {
        if (finishCoroutine != null)
        {
            // Stopping the pending routine drops its remaining Attacking and AnimationFinished, so
            // only the latest animation reports.
            StopCoroutine(finishCoroutine);
        }

        finishCoroutine = StartCoroutine(routine);
    }

    private IEnumerator FinishAfter(float duration, float attackMoment, bool isAttack)
    {
        if (isAttack)
        {
            yield return new WaitForSeconds(attackMoment);
            OnAttacking();
            // The moment's wait is taken off the total, so the end still comes after the whole
            // attack duration rather than after the duration plus the moment.
            duration -= attackMoment;
        }

        yield return new WaitForSeconds(duration);
        // Cleared before the event so that a handler which starts another animation doesn't stop
        // this running routine through RestartFinishing, and so that the handle then refers to the
        // new routine.
        finishCoroutine = null;
        OnAnimationFinished();
    }

    private void OnAnimationFinished()
    {
        // Each raise copies the delegate first, so a handler unsubscribing during the call doesn't
        // turn the null check and the call into two different values.
        var handler = AnimationFinished;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnStartAttacking()
    {
        var handler = StartAttacking;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnAttacking()
    {
        var handler = Attacking;
        if (handler != null)
        {
            handler();
        }
    }
}
