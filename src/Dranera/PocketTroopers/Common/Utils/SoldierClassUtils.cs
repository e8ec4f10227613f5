namespace Dranera.PocketTroopers.Common.Utils
{
    /// <summary>
    /// Sorts soldier classes into player, legendary and enemy classes.
    /// </summary>
    public static class SoldierClassUtils
    {
        /// <summary>
        /// The ordinary classes a player recruits: the values 1 to 8 (Commando to Attacker and their
        /// class-family names).
        /// </summary>
        public static bool IsPlayerSoldier(this SoldierClass soldierClass)
        {
            return soldierClass >= SoldierClass.Commando && soldierClass <= SoldierClass.Attacker;
        }

        /// <summary>
        /// The legendary classes, which have their own meshes and prefabs.
        /// </summary>
        public static bool IsLegendarySoldier(this SoldierClass soldierClass)
        {
            switch (soldierClass)
            {
                case SoldierClass.Legendary:
                case SoldierClass.CheGuevara:
                case SoldierClass.Ninja:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The classes of the enemy troops, which have their own meshes.
        /// </summary>
        public static bool IsEnemySoldier(this SoldierClass soldierClass)
        {
            switch (soldierClass)
            {
                case SoldierClass.Enemy:
                case SoldierClass.CheGuevaraAI:
                case SoldierClass.EnemyMarySue:
                case SoldierClass.EnemySergeant:
                case SoldierClass.EnemyMike:
                case SoldierClass.EnemyMary:
                case SoldierClass.EnemyCat:
                case SoldierClass.EnemyHamster:
                    return true;
                default:
                    return false;
            }
        }
    }
}
