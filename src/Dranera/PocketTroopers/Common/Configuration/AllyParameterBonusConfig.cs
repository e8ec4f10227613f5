using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A parameter bonus that a skill gives to the soldiers of other classes in the squad.
    /// </summary>
    public sealed class AllyParameterBonusConfig
    {
        public IList<SoldierClass> AffectedClasses { get; set; }

        public int Amount { get; set; }
    }
}
