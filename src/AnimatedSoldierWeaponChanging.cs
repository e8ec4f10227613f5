using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// Keeps a shown soldier's weapon in step with the soldier: when the soldier equips another
/// weapon, the model changes to one that holds it.
/// </summary>
public sealed class AnimatedSoldierWeaponChanging : MonoBehaviour
{
    private AnimatedSoldier animatedSoldier;

    private ISoldierSkillsContainer soldierSkills;

    /// <summary>
    /// Starts following the soldier's equipped weapon.
    /// </summary>
    public void Initialize(AnimatedSoldier soldier, ISoldierSkillsContainer skills)
    {
        RemoveEventHandlers();

        animatedSoldier = soldier;
        soldierSkills = skills;

        if (soldierSkills != null)
        {
            soldierSkills.WeaponEquipped += SoldierSkills_WeaponEquipped;
        }
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    private void RemoveEventHandlers()
    {
        if (soldierSkills != null)
        {
            soldierSkills.WeaponEquipped -= SoldierSkills_WeaponEquipped;
        }
    }

    private void SoldierSkills_WeaponEquipped(WeaponName weapon)
    {
        if (animatedSoldier != null && animatedSoldier.CurrentWeapon != weapon)
        {
            animatedSoldier.ChangeWeapon(weapon);
        }
    }
}
