/*
 * Exposes a soldier's equipped weapon, active skill slots and skills; WeaponEquipped passes a
 * WeaponName.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Common;

public interface ISoldierSkillsContainer
{
    event Action<WeaponName> WeaponEquipped;

    WeaponName EquippedWeapon { get; }
    IList<ActiveSkillSlot> ActiveSkillSlots { get; }
    Skill[] ActiveSkills { get; }
}
