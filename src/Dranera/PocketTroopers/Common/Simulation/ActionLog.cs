using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// One action of the battle log: who acted, what he did, and the damage it dealt. Parameters
    /// hold what else the action needs, e.g. the target cell of a teleportation.
    /// </summary>
    public sealed class ActionLog
    {
        public ActionLog()
        {
            this.Parameters = new Dictionary<LogKey, object>();
        }

        public ActionName Name { get; set; }

        public SoldierIdentity Actor { get; set; }

        public WeaponName Weapon { get; set; }

        /// <summary>
        /// The damage the action dealt, or null.
        /// </summary>
        public DamageLog Damage { get; set; }

        public Dictionary<LogKey, object> Parameters { get; set; }
    }
}
