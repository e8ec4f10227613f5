using System.Collections.Generic;
using System.Linq;

namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// What the soldiers of a battle drop: money, skill points and skills.
    /// </summary>
    public sealed class Loot
    {
        public Loot()
            : this(Money.Zero, 0, Enumerable.Empty<SkillData>())
        {
        }

        public Loot(Money money, int skillPoints, IEnumerable<SkillData> skills)
        {
            this.Money = money;
            this.SkillPoints = skillPoints;
            this.Skills = skills.ToList();
        }

        public Money Money { get; private set; }

        public int SkillPoints { get; private set; }

        public IList<SkillData> Skills { get; private set; }
    }
}
