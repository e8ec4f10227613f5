using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// A soldier in a battle: who he is, where he starts, his state, and what the battle gave him.
    /// </summary>
    public sealed class SoldierInfo
    {
        public SoldierInfo(SoldierIdentity identity)
        {
            this.Identity = identity;
            this.Genome = new Genome();
            this.MoneyBonus = Money.Zero;
            this.Skills = new List<SkillInfo>();
            this.BrokenSkills = new List<SkillData>();
            this.SkillRewards = new List<SkillData>();
        }

        public SoldierIdentity Identity { get; private set; }

        public FullName FullName { get; set; }

        public SoldierClass Class { get; set; }

        public Genome Genome { get; set; }

        /// <summary>
        /// True for a friend's soldier that came to help.
        /// </summary>
        public bool IsFriendSoldier { get; set; }

        public Position StartPosition { get; set; }

        public WeaponName StartWeapon { get; set; }

        /// <summary>
        /// The enemy soldier he attacks first.
        /// </summary>
        public SoldierIdentity DefaultTarget { get; set; }

        public int StartLevel { get; set; }

        public int Experience { get; set; }

        public int HealthPoints { get; set; }

        public int Attack { get; set; }

        public int Defense { get; set; }

        public int Accuracy { get; set; }

        public int MaxHealth { get; set; }

        public int Health { get; set; }

        public bool IsDead { get; set; }

        /// <summary>
        /// The wound the battle gave him.
        /// </summary>
        public WoundName FatalWound { get; set; }

        public int ExperienceGained { get; set; }

        public int KillsMade { get; set; }

        /// <summary>
        /// The skills in his slots after the battle.
        /// </summary>
        public List<SkillInfo> Skills { get; set; }

        /// <summary>
        /// The skills that broke in the battle.
        /// </summary>
        public List<SkillData> BrokenSkills { get; set; }

        /// <summary>
        /// The money that killing him gives.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Money MoneyBonus { get; set; }

        /// <summary>
        /// The skill points that killing him gives.
        /// </summary>
        public int SkillPointsBonus { get; set; }

        /// <summary>
        /// The skills that killing him gives.
        /// </summary>
        public List<SkillData> SkillRewards { get; set; }
    }
}
