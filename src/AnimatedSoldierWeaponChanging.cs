using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// Keeps the weapon in a soldier's hands the one the soldier has equipped: when the soldier equips
/// another weapon, the model takes it.
/// </summary>
public sealed class AnimatedSoldierWeaponChanging : MonoBehaviour
{
    private AnimatedSoldier animatedSoldier;
    private ISoldierSkillsContainer soldierSkills;

    /// <summary>
    /// Starts following the soldier's equipped weapon.
    /// </summary>
    /// <param name="soldier">The soldier's model.</param>
    /// <param name="skills">The soldier's skills, which tell the equipped weapon.</param>
    public void Initialize(AnimatedSoldier soldier, ISoldierSkillsContainer skills)
    {
        this.RemoveHandlers();
        this.animatedSoldier = soldier;
        this.soldierSkills = skills;
        this.soldierSkills.WeaponEquipped += this.SoldierSkills_WeaponEquipped;
    }

    private void OnDestroy()
    {
        this.RemoveHandlers();
    }

    private void RemoveHandlers()
    {
        if (this.soldierSkills != null)
        {
            this.soldierSkills.WeaponEquipped -= this.SoldierSkills_WeaponEquipped;
        }
    }

    private void SoldierSkills_WeaponEquipped(WeaponName weapon)
    {
        if (this.animatedSoldier != null && this.animatedSoldier.CurrentWeapon != weapon)
        {
            this.animatedSoldier.ChangeWeapon(weapon);
        }
    }
}
