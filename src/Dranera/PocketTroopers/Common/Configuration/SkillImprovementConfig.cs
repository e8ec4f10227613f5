using System.Collections.Generic;
using System.Linq;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A value of a skill that grows with the skill's level. Values holds the value at each level,
    /// from level 1; a value of 0 means that the improvement is still locked at that level.
    /// </summary>
    public sealed class SkillImprovementConfig
    {
        public SkillImprovementName Name { get; set; }

        public IList<int> Values { get; set; }

        /// <summary>
        /// The value at the highest level.
        /// </summary>
        public int MaxValue
        {
            get { return this.Values.Count == 0 ? 0 : this.Values.Max(); }
        }

        /// <summary>
        /// The value at the level; below level 1 it is 0, above the last level it stays at the last
        /// value.
        /// </summary>
        public int GetValue(int level)
        {
            if (level < 1 || this.Values.Count == 0)
            {
                return 0;
            }

            return this.Values[System.Math.Min(level, this.Values.Count) - 1];
        }

        /// <summary>
        /// The first level with a value; past the last level when the improvement never unlocks.
        /// </summary>
        public int GetUnlockLevel()
        {
            for (int i = 0; i < this.Values.Count; i++)
            {
                if (this.Values[i] > 0)
                {
                    return i + 1;
                }
            }

            return this.Values.Count + 1;
        }

        /// <summary>
        /// The first level above the given one where the value grows; the given level when it
        /// never grows again.
        /// </summary>
        public int GetNextLevelToUpgrade(int level)
        {
            int value = this.GetValue(level);
            for (int next = level + 1; next <= this.Values.Count; next++)
            {
                if (this.GetValue(next) > value)
                {
                    return next;
                }
            }

            return level;
        }
    }
}
