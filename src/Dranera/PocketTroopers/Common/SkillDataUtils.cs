using System.Collections.Generic;
using System.Linq;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// Extension methods on skill groups.
    /// </summary>
    public static class SkillDataUtils
    {
        /// <summary>
        /// True when both groups hold the same skills (name, value and broken state), in any order.
        /// </summary>
        public static bool IsSameSet(this IEnumerable<SkillData> skills, IEnumerable<SkillData> other)
        {
            var left = skills.Select(Key).OrderBy(key => key).ToList();
            var right = other.Select(Key).OrderBy(key => key).ToList();
            return left.SequenceEqual(right);
        }

        private static string Key(SkillData skill)
        {
            return string.Format("{0}:{1}:{2}", skill.Name, skill.Value, skill.IsBroken);
        }
    }
}
