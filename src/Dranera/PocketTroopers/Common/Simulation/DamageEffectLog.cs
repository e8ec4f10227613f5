using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// An effect of a hit besides its damage, e.g. a freeze, with its parameters.
    /// </summary>
    public sealed class DamageEffectLog
    {
        public DamageEffectLog(DamageEffectName name, Dictionary<LogKey, object> logParameters)
        {
            this.Name = name;
            this.LogParameters = logParameters ?? new Dictionary<LogKey, object>();
        }

        public DamageEffectName Name { get; private set; }

        public Dictionary<LogKey, object> LogParameters { get; private set; }
    }
}
