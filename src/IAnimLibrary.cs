/*
 * Plays a soldier's battle animations, with one method for each clip or state: idle, attacks, hit
 * reactions, death, movement, teleportation, and status effects such as stun and weakness.
 * AnimationFinished tells listeners when an animation ends. Hit reactions take the weapon name and
 * attack type as inputs.
 */
using System;
using Dranera.PocketTroopers.Common.Simulation;

public interface IAnimLibrary
{
    event Action AnimationFinished;

    void StartIdle();
    void StartSteady();
    void Attack();
    void SecondaryAttack();
    void FatalAttack();
    void Suffer(WeaponName weaponName, WeaponAttackType attackType);
    void SufferFromFatalAttack(WeaponName weaponName, WeaponAttackType attackType);

    void Victory();
    void LevelUp();
    void BecomeBurned();
    void BecomeDefenseless();
    void Death();
    void LieDown();
    void StartLevitate();
    void EndLevitate();

    void Jump();
    void HideWeapon();
    void InstantKarmaLieDown();
    void SetSpeed(float speed);
    void SetRecoveringNormTime(float recoveringNormTime);
    void MoveForward();
    void MoveBackward();
    void DrinkPotion();
    void StartStun();
    void StartWeakness();
    void TeleportationIn();
    void TeleportationOut();
    void Reload();
    void Knockback();
    /// <summary>
    /// Reports how long a hit reaction for the given weapon and attack type lasts. Callers can
    /// learn this before it plays, not only at its end through AnimationFinished.
    /// </summary>
    float GetSufferingDuration(WeaponName weapon, WeaponAttackType attackType);
    void Provoke();
    void InstantKarma();
}
