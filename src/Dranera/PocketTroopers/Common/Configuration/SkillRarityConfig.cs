using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The skills of one rarity.
    /// </summary>
    public sealed class SkillRarityConfig
    {
        public SkillRarity Rarity { get; set; }

        public IList<SkillName> Skills { get; set; }
    }
}
