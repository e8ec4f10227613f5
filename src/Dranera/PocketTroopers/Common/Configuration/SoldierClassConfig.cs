using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A soldier class and the skills its soldiers can use.
    /// </summary>
    public sealed class SoldierClassConfig
    {
        public SoldierClass SoldierClass { get; set; }

        public IList<SkillDropConfig> AvailableSkills { get; set; }
    }
}
