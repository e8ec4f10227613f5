using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A level of a skill: the weight that reaches it, its prices and its parameters. A parameter
    /// is a whole number, or an <see cref="AllyParameterBonusConfig"/> for the bonuses a skill
    /// gives to other classes (see <see cref="ConfigConstants"/> for the keys).
    /// </summary>
    public sealed class SkillLevelConfig
    {
        public int Level { get; set; }

        /// <summary>
        /// The weight at which the skill reaches this level.
        /// </summary>
        public int ValueRequired { get; set; }

        /// <summary>
        /// The skill points that raise the skill from this level to the next.
        /// </summary>
        public int UpgradePrice { get; set; }

        /// <summary>
        /// The skill points that repair a broken skill of this level.
        /// </summary>
        public int RepairPrice { get; set; }

        [JsonConverter(typeof(SkillLevelParametersConverter))]
        public IDictionary<string, object> Parameters { get; set; }
    }
}
