using System;
using Dranera.PocketTroopers.Common.Simulation;

namespace Dranera.PocketTroopers.Common.Utils
{
    /// <summary>
    /// Helpers for skills: weapon skills and enemy skill levels.
    /// </summary>
    public static class SkillUtils
    {
        /// <summary>
        /// Enemy skills have their levels shifted by this offset, so that they never meet the levels
        /// of the player's skills.
        /// </summary>
        public const int EnemySkillLevelOffset = 100;

        /// <summary>
        /// The weapon that the skill arms a soldier with: the weapon of the same name, or
        /// Unarmed1Hand (1000) for a skill that is no weapon.
        /// </summary>
        public static WeaponName GetSkillWeapon(SkillName skillName)
        {
            WeaponName weaponName;
            if (Enum.TryParse(skillName.ToString(), out weaponName) && Enum.IsDefined(typeof(WeaponName), weaponName))
            {
                return weaponName;
            }

            return WeaponName.Unarmed1Hand;
        }

        /// <summary>
        /// True for a skill that arms the soldier with a weapon.
        /// </summary>
        public static bool IsWeapon(SkillName skillName)
        {
            return GetSkillWeapon(skillName) != WeaponName.Unarmed1Hand;
        }

        /// <summary>
        /// True for a level of an enemy skill.
        /// </summary>
        public static bool IsEnemySkillLevel(int level)
        {
            return level > EnemySkillLevelOffset;
        }

        /// <summary>
        /// Maps an enemy skill level onto the levels of the player's skills.
        /// </summary>
        public static int NormalizeEnemySkillLevel(int level)
        {
            return level - EnemySkillLevelOffset;
        }
    }
}
