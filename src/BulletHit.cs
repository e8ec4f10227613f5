using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// What happens when a bullet reaches a soldier: the soldier nearest the bullet, of another camp
/// than the shooter's, takes the next shot's damage from the battle log, shows the hit, and reacts
/// to it (or dies of it when the log says the shot was fatal).
/// </summary>
public sealed class BulletHit
{
    private readonly Grid grid;
    private readonly BulletHitEffectsManager effects;
    private readonly AudioController audioController;
    private readonly Transform bulletTransform;
    private readonly IList<ShotDamage> shotDamages;
    private readonly WeaponAttackInfo weaponAttackInfo;
    private readonly SoldierIdentity attacker;

    private int nextShotIndex;

    public BulletHit(
        Grid grid,
        BulletHitEffectsManager effects,
        AudioController audioController,
        Transform bulletTransform,
        IList<ShotDamage> shotDamages,
        WeaponAttackInfo weaponAttackInfo,
        SoldierIdentity attacker)
    {
        this.grid = grid;
        this.effects = effects;
        this.audioController = audioController;
        this.bulletTransform = bulletTransform;
        this.shotDamages = shotDamages ?? new List<ShotDamage>();
        this.weaponAttackInfo = weaponAttackInfo;
        this.attacker = attacker;
    }

    /// <summary>
    /// Gets a value indicating whether every shot of the log has hit.
    /// </summary>
    public bool IsCompleted
    {
        get { return nextShotIndex >= shotDamages.Count; }
    }

    /// <summary>
    /// Applies the next shot to the soldier the bullet reached.
    /// </summary>
    /// <returns>The soldier hit, or null when no shot is left or no soldier is near.</returns>
    public BattleSoldierView Apply()
    {
        if (IsCompleted || grid == null)
        {
            return null;
        }

        Camp attackerCamp = attacker != null ? attacker.Camp : Camp.Player;
        BattleSoldierView victim = grid.GetNearestAliveSoldier(bulletTransform.position, attackerCamp);
        ShotDamage shot = shotDamages[nextShotIndex];
        nextShotIndex++;
        if (victim == null)
        {
            return null;
        }

        if (effects != null)
        {
            effects.PlayHitSoldierFx(weaponAttackInfo, new PivotInfo(bulletTransform, false));
        }

        if (audioController != null)
        {
            audioController.PlayBattleSfx(AudioKeys.GetTargetHitSFXByWeapon(weaponAttackInfo), victim.transform);
        }

        if (shot.Amount <= 0 && !shot.IsFatal)
        {
            BattleHintHelper.ShowMissHint(victim.transform);
            return victim;
        }

        BattleHintHelper.ShowDamageHint(victim.transform, shot);
        victim.ApplyDamage(shot.Amount);
        if (shot.IsFatal)
        {
            victim.SufferingDeath(weaponAttackInfo, DamageEffectName.None, shot.IsCritical);
        }
        else
        {
            victim.Suffer(weaponAttackInfo, shot.IsCritical);
        }

        return victim;
    }
}
