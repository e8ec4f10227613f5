using System;
using System.Collections;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// A soldier's model that plays animations: it holds the soldier's avatar and turns the soldier's
/// moves (idle, run, attack reactions, death, victory, weapon change) into commands of the avatar's
/// animation library. Effects applied to the soldier stay until they are discarded.
/// </summary>
public abstract class AnimatedSoldier : MonoBehaviour
{
    private const string SHADOW_OBJECT_NAME = "Shadow";

    private readonly List<AnimatedSoldierEffect> effects = new List<AnimatedSoldierEffect>();

    private DefaultIdleState defaultIdleState = DefaultIdleState.Ready;

    private Coroutine runCoroutine;

    /// <summary>
    /// The pose a soldier takes when it has nothing to do.
    /// </summary>
    public enum DefaultIdleState
    {
        /// <summary>
        /// A relaxed idle pose, used out of battle.
        /// </summary>
        Ready,

        /// <summary>
        /// A pose with the weapon raised, used in battle.
        /// </summary>
        Steady
    }

    /// <summary>
    /// Raised when the soldier has taken its new weapon.
    /// </summary>
    public event Action<AnimatedSoldier> ChangeWeaponEnded;

    /// <summary>
    /// Gets the soldier's avatar: its model, bones, weapon and animation library.
    /// </summary>
    public SoldierAvatar Avatar { get; private set; }

    /// <summary>
    /// Gets the weapon the avatar holds.
    /// </summary>
    public WeaponName CurrentWeapon
    {
        get { return Avatar != null ? Avatar.Weapon : WeaponName.None; }
    }

    /// <summary>
    /// Gets the animations of the soldier's avatar, or null without an avatar.
    /// </summary>
    public IAnimLibrary AnimLibrary
    {
        get { return Avatar != null ? Avatar.AnimLibrary : null; }
    }

    /// <summary>
    /// Gives the soldier the avatar it animates.
    /// </summary>
    public void SetSoldierAvatar(SoldierAvatar avatar)
    {
        Avatar = avatar;
    }

    /// <summary>
    /// Sets the pose the soldier keeps when idle and takes it.
    /// </summary>
    public virtual void Initialize(DefaultIdleState defaultState)
    {
        defaultIdleState = defaultState;
        StartDefaultIdle();
    }

    /// <summary>
    /// Changes the avatar for one that holds the weapon, keeping its look, place and layer.
    /// </summary>
    public virtual void ChangeWeapon(WeaponName weapon)
    {
        if (Avatar == null || Avatar.Weapon == weapon)
        {
            OnChangeWeaponEnded();
            return;
        }

        SoldierAvatar oldAvatar = Avatar;
        SoldierAvatar newAvatar = SoldierAssembler.CreateSoldierAvatar(oldAvatar.Genome, weapon, oldAvatar.SoldierClass, oldAvatar.State);
        Transform newTransform = newAvatar.transform;
        newTransform.SetParent(oldAvatar.transform.parent);
        newTransform.localPosition = oldAvatar.transform.localPosition;
        newTransform.localRotation = oldAvatar.transform.localRotation;
        newTransform.localScale = oldAvatar.transform.localScale;
        newTransform.SetLayerRecursively(oldAvatar.gameObject.layer);

        Avatar = newAvatar;
        Destroy(oldAvatar.gameObject);

        StartDefaultIdle();
        OnChangeWeaponEnded();
    }

    public void StartIdle()
    {
        if (AnimLibrary != null)
        {
            AnimLibrary.StartIdle();
        }
    }

    public void StartSteady()
    {
        if (AnimLibrary != null)
        {
            AnimLibrary.StartSteady();
        }
    }

    /// <summary>
    /// Runs the soldier through the points of the path in the given seconds, facing the way it
    /// runs; at the end it stops as <see cref="StopMoving"/> says.
    /// </summary>
    /// <param name="path">The points, the first being where the soldier is.</param>
    /// <param name="isForward">Whether the soldier runs forward (true) or back (false).</param>
    /// <param name="duration">The seconds the run takes.</param>
    public void Run(Vector3[] path, bool isForward, float duration)
    {
        if (runCoroutine != null)
        {
            StopCoroutine(runCoroutine);
            runCoroutine = null;
        }

        if (path == null || path.Length == 0)
        {
            StopMoving(isForward);
            return;
        }

        if (AnimLibrary != null)
        {
            if (isForward)
            {
                AnimLibrary.MoveForward();
            }
            else
            {
                AnimLibrary.MoveBackward();
            }
        }

        runCoroutine = StartCoroutine(RunCoroutine(path, isForward, duration));
    }

    public void Jump()
    {
        if (AnimLibrary != null)
        {
            AnimLibrary.Jump();
        }
    }

    public void LevitateStart()
    {
        if (AnimLibrary != null)
        {
            AnimLibrary.StartLevitate();
        }
    }

    public void EndLevitate()
    {
        if (AnimLibrary != null)
        {
            AnimLibrary.EndLevitate();
        }
    }

    /// <summary>
    /// Shows or hides the shadow under the soldier.
    /// </summary>
    public void ToggleShadow(bool isVisible)
    {
        Transform shadow = FindShadow(transform);
        if (shadow != null)
        {
            shadow.gameObject.SetActive(isVisible);
        }
    }

    public virtual void Suffer(WeaponAttackInfo weaponAttackInfo, bool isCritical)
    {
        if (AnimLibrary != null)
        {
            AnimLibrary.Suffer(weaponAttackInfo.WeaponName, weaponAttackInfo.AttackType);
        }
    }

    public virtual void SufferFromFatalAttack(WeaponAttackInfo weaponAttackInfo)
    {
        if (AnimLibrary != null)
        {
            AnimLibrary.SufferFromFatalAttack(weaponAttackInfo.WeaponName, weaponAttackInfo.AttackType);
        }
    }

    public virtual void Death()
    {
        if (AnimLibrary != null)
        {
            AnimLibrary.Death();
        }
    }

    public virtual void Victory()
    {
        if (AnimLibrary != null)
        {
            AnimLibrary.Victory();
        }
    }

    /// <summary>
    /// Gets the seconds the reaction to the attack lasts.
    /// </summary>
    public float GetSufferingDuration(WeaponAttackInfo weaponAttackInfo)
    {
        return AnimLibrary != null ? AnimLibrary.GetSufferingDuration(weaponAttackInfo.WeaponName, weaponAttackInfo.AttackType) : 0f;
    }

    /// <summary>
    /// Keeps the effect until the effects are discarded.
    /// </summary>
    public void AddEffect(AnimatedSoldierEffect effect)
    {
        if (!effects.Contains(effect))
        {
            effects.Add(effect);
        }
    }

    /// <summary>
    /// Ends every effect that is on the soldier.
    /// </summary>
    public void DiscardAllEffects()
    {
        var discarded = effects.ToArray();
        effects.Clear();
        foreach (var effect in discarded)
        {
            effect.Discard();
        }
    }

    protected void LieDown()
    {
        if (AnimLibrary != null)
        {
            AnimLibrary.LieDown();
        }
    }

    protected void InstantKarmaLieDown()
    {
        if (AnimLibrary != null)
        {
            AnimLibrary.InstantKarmaLieDown();
        }
    }

    /// <summary>
    /// Called when a run ends; the soldier takes its idle pose.
    /// </summary>
    /// <param name="isForward">Whether the run was forward.</param>
    protected virtual void StopMoving(bool isForward)
    {
        StartDefaultIdle();
    }

    protected void StartDefaultIdle()
    {
        if (defaultIdleState == DefaultIdleState.Steady)
        {
            StartSteady();
        }
        else
        {
            StartIdle();
        }
    }

    private static Transform FindShadow(Transform root)
    {
        foreach (Transform child in root)
        {
            if (child.name == SHADOW_OBJECT_NAME)
            {
                return child;
            }

            Transform found = FindShadow(child);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }

    private IEnumerator RunCoroutine(Vector3[] path, bool isForward, float duration)
    {
        float length = 0f;
        for (int i = 1; i < path.Length; i++)
        {
            length += Vector3.Distance(path[i - 1], path[i]);
        }

        // The soldier moves at an even speed over the whole path.
        float speed = duration > 0f ? length / duration : float.MaxValue;
        for (int i = 1; i < path.Length; i++)
        {
            Vector3 from = path[i - 1];
            Vector3 to = path[i];
            Vector3 facing = isForward ? to - from : from - to;
            facing.y = 0f;
            if (facing.sqrMagnitude > 0f)
            {
                transform.rotation = Quaternion.LookRotation(facing);
            }

            float segmentTime = speed > 0f ? Vector3.Distance(from, to) / speed : 0f;
            for (float time = 0f; time < segmentTime; time += Time.deltaTime)
            {
                transform.position = Vector3.Lerp(from, to, time / segmentTime);
                yield return null;
            }

            transform.position = to;
        }

        runCoroutine = null;
        StopMoving(isForward);
    }

    private void OnChangeWeaponEnded()
    {
        var handler = ChangeWeaponEnded;
        if (handler != null)
        {
            handler(this);
        }
    }
}
