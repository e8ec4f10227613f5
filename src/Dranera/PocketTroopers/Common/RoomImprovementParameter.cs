using System;
using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A parameter that a room improvement sets; Values holds its value at each level, from level
    /// 0.
    /// </summary>
    public sealed class RoomImprovementParameter
    {
        public RoomImprovementParameterName Name { get; set; }

        public IList<double> Values { get; set; }

        /// <summary>
        /// The value at the level; a level with no value throws InvalidOperationException.
        /// </summary>
        public double GetValue(int level)
        {
            if (level < 0 || level >= this.Values.Count)
            {
                throw new InvalidOperationException(string.Format("The parameter {0} has no value for the level {1}.", this.Name, level));
            }

            return this.Values[level];
        }
    }
}
