using System;
using System.Collections;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// A soldier's model that moves and acts: it plays the animations of its avatar (idle, steady,
/// run, jump, levitation, suffering, death, victory), carries its weapon, and runs along paths.
/// Views of soldiers in the base and in battles derive from it.
/// </summary>
public abstract class AnimatedSoldier : MonoBehaviour
{
    private const string IdleTrigger = "Idle";
    private const string SteadyTrigger = "Steady";
    private const string RunTrigger = "Run";
    private const string JumpTrigger = "Jump";
    private const string LevitateStartTrigger = "LevitateStart";
    private const string LevitateEndTrigger = "LevitateEnd";
    private const string SufferTrigger = "Suffer";
    private const string SufferCriticalTrigger = "SufferCritical";
    private const string SufferFatalTrigger = "SufferFatal";
    private const string DeathTrigger = "Death";
    private const string LieDownTrigger = "LieDown";
    private const string InstantKarmaLieDownTrigger = "InstantKarmaLieDown";
    private const string VictoryTrigger = "Victory";

    /// <summary>
    /// Seconds a soldier suffers from a hit before it can act again.
    /// </summary>
    private const float SufferingDuration = 0.6f;

    /// <summary>
    /// Seconds a soldier suffers from a hit of a weapon's secondary attack, such as an
    /// underbarrel grenade.
    /// </summary>
    private const float SecondaryAttackSufferingDuration = 1.2f;

    private Coroutine running;

    /// <summary>
    /// The pose a soldier takes when it does nothing.
    /// </summary>
    public enum DefaultIdleState
    {
        /// <summary>
        /// Standing at ease, as in the base.
        /// </summary>
        Ready,

        /// <summary>
        /// Standing on guard, as in a battle.
        /// </summary>
        Steady
    }

    /// <summary>
    /// Raised when the soldier has taken the new weapon in hand.
    /// </summary>
    public event Action<AnimatedSoldier> ChangeWeaponEnded;

    /// <summary>
    /// Gets the avatar of the soldier: the model, its bones and its animator.
    /// </summary>
    public SoldierAvatar Avatar { get; private set; }

    /// <summary>
    /// Gets the weapon in the soldier's hands.
    /// </summary>
    public WeaponName CurrentWeapon { get; private set; }

    /// <summary>
    /// Gets the pose the soldier takes when it does nothing.
    /// </summary>
    public DefaultIdleState DefaultState { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the soldier runs along a path.
    /// </summary>
    public bool IsRunning
    {
        get { return this.running != null; }
    }

    /// <summary>
    /// Gets a value indicating whether the soldier levitates.
    /// </summary>
    public bool IsLevitating { get; private set; }

    private Animator Animator
    {
        get { return this.Avatar != null ? this.Avatar.GetComponent<Animator>() : null; }
    }

    /// <summary>
    /// Gives the soldier its avatar.
    /// </summary>
    /// <param name="soldierAvatar">The avatar.</param>
    public void SetSoldierAvatar(SoldierAvatar soldierAvatar)
    {
        this.Avatar = soldierAvatar;
        this.CurrentWeapon = soldierAvatar.Weapon;
    }

    /// <summary>
    /// Gets the soldier ready: it takes its idle pose.
    /// </summary>
    /// <param name="defaultState">The pose the soldier takes when it does nothing.</param>
    public virtual void Initialize(DefaultIdleState defaultState)
    {
        this.DefaultState = defaultState;
        this.StartDefaultIdle();
    }

    /// <summary>
    /// Puts the weapon into the soldier's hands.
    /// </summary>
    /// <param name="weapon">The weapon.</param>
    public virtual void ChangeWeapon(WeaponName weapon)
    {
        this.CurrentWeapon = weapon;
        if (this.Avatar != null)
        {
            this.Avatar.InitializeWeapon(weapon);
        }

        Action<AnimatedSoldier> handler = this.ChangeWeaponEnded;
        if (handler != null)
        {
            handler(this);
        }
    }

    /// <summary>
    /// Shows or hides the soldier's shadow.
    /// </summary>
    /// <param name="isVisible">True to show the shadow.</param>
    public void ToggleShadow(bool isVisible)
    {
        BlobShadow shadow = GetComponentInChildren<BlobShadow>();
        if (shadow != null)
        {
            shadow.gameObject.SetActive(isVisible);
        }
    }

    /// <summary>
    /// Runs along the path through its points in the given time, then stops.
    /// </summary>
    /// <param name="path">The points of the path, the first being where the soldier is.</param>
    /// <param name="isForward">True when the soldier runs out of its place, false when it runs back.</param>
    /// <param name="duration">Seconds the run takes.</param>
    public void Run(Vector3[] path, bool isForward, float duration)
    {
        if (this.running != null)
        {
            StopCoroutine(this.running);
        }

        this.SetTrigger(RunTrigger);
        this.running = StartCoroutine(this.RunAlong(path, isForward, duration));
    }

    /// <summary>
    /// Jumps on the spot.
    /// </summary>
    public void Jump()
    {
        this.SetTrigger(JumpTrigger);
    }

    /// <summary>
    /// Rises into the air, as when the player drags the soldier.
    /// </summary>
    public void LevitateStart()
    {
        this.IsLevitating = true;
        this.SetTrigger(LevitateStartTrigger);
    }

    /// <summary>
    /// Comes down from the air and takes the idle pose.
    /// </summary>
    public void EndLevitate()
    {
        this.IsLevitating = false;
        this.SetTrigger(LevitateEndTrigger);
        this.StartDefaultIdle();
    }

    /// <summary>
    /// Suffers from a hit.
    /// </summary>
    /// <param name="weaponAttackInfo">The attack that hit.</param>
    /// <param name="isCritical">True when the hit was critical.</param>
    public virtual void Suffer(WeaponAttackInfo weaponAttackInfo, bool isCritical)
    {
        this.SetTrigger(isCritical ? SufferCriticalTrigger : SufferTrigger);
    }

    /// <summary>
    /// Suffers from the hit that kills the soldier.
    /// </summary>
    /// <param name="weaponAttackInfo">The attack that hit.</param>
    public virtual void SufferFromFatalAttack(WeaponAttackInfo weaponAttackInfo)
    {
        this.SetTrigger(SufferFatalTrigger);
    }

    /// <summary>
    /// Dies.
    /// </summary>
    public virtual void Death()
    {
        this.StopRunning();
        this.SetTrigger(DeathTrigger);
    }

    /// <summary>
    /// Celebrates the victory.
    /// </summary>
    public virtual void Victory()
    {
        this.StopRunning();
        this.SetTrigger(VictoryTrigger);
    }

    /// <summary>
    /// Called when a run ends; the soldier takes its idle pose.
    /// </summary>
    /// <param name="isForward">True when the soldier ran out of its place.</param>
    protected virtual void StopMoving(bool isForward)
    {
        this.StartDefaultIdle();
    }

    /// <summary>
    /// Takes the pose of standing at ease.
    /// </summary>
    protected void StartIdle()
    {
        this.SetTrigger(IdleTrigger);
    }

    /// <summary>
    /// Takes the pose of standing on guard.
    /// </summary>
    protected void StartSteady()
    {
        this.SetTrigger(SteadyTrigger);
    }

    /// <summary>
    /// Falls down, knocked out.
    /// </summary>
    protected void LieDown()
    {
        this.SetTrigger(LieDownTrigger);
    }

    /// <summary>
    /// Falls down at once, struck by instant karma.
    /// </summary>
    protected void InstantKarmaLieDown()
    {
        this.SetTrigger(InstantKarmaLieDownTrigger);
    }

    /// <summary>
    /// Stops and gives back every effect that sticks to the soldier.
    /// </summary>
    protected void DiscardAllEffects()
    {
        VisualEffectObjectCache cache = GetComponent<VisualEffectObjectCache>();
        if (cache != null)
        {
            cache.DiscardAll();
        }
    }

    /// <summary>
    /// Gets the seconds the soldier suffers from a hit of the attack; the heavier secondary
    /// attacks last longer.
    /// </summary>
    /// <param name="weaponAttackInfo">The attack that hit.</param>
    protected float GetSufferingDuration(WeaponAttackInfo weaponAttackInfo)
    {
        return weaponAttackInfo.IsPrimaryAttack ? SufferingDuration : SecondaryAttackSufferingDuration;
    }

    private void StartDefaultIdle()
    {
        if (this.DefaultState == DefaultIdleState.Steady)
        {
            this.StartSteady();
        }
        else
        {
            this.StartIdle();
        }
    }

    private void StopRunning()
    {
        if (this.running != null)
        {
            StopCoroutine(this.running);
            this.running = null;
        }
    }

    private void SetTrigger(string trigger)
    {
        Animator animator = this.Animator;
        if (animator != null)
        {
            animator.SetTrigger(trigger);
        }
    }

    private IEnumerator RunAlong(Vector3[] path, bool isForward, float duration)
    {
        if (path != null && path.Length > 1 && duration > 0f)
        {
            float length = 0f;
            for (int i = 1; i < path.Length; i++)
            {
                length += Vector3.Distance(path[i - 1], path[i]);
            }

            for (float time = 0f; time < duration; time += Time.deltaTime)
            {
                this.transform.position = GetPointAt(path, length * time / duration);
                yield return null;
            }
        }

        if (path != null && path.Length > 0)
        {
            this.transform.position = path[path.Length - 1];
        }

        this.running = null;
        this.StopMoving(isForward);
    }

    private static Vector3 GetPointAt(Vector3[] path, float distance)
    {
        for (int i = 1; i < path.Length; i++)
        {
            float segment = Vector3.Distance(path[i - 1], path[i]);
            if (distance <= segment && segment > 0f)
            {
                return Vector3.Lerp(path[i - 1], path[i], distance / segment);
            }

            distance -= segment;
        }

        return path[path.Length - 1];
    }
}
