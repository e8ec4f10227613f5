using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// What the player gets for a battle, a chest or a stage: money, skill points, game rating, a
    /// VIP subscription and skills. Each skill group holds the candidates of one skill; the player
    /// gets one of them.
    /// </summary>
    public sealed class PlayerReward
    {
        public PlayerReward()
        {
            this.Money = Money.Zero;
            this.Skills = new List<IEnumerable<SkillData>>();
            this.Metadata = new PlayerRewardMetadata();
        }

        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Money Money { get; set; }

        public int SkillPoints { get; set; }

        public int GameRating { get; set; }

        /// <summary>
        /// The VIP subscription given, or null.
        /// </summary>
        public string VipSubscriptionId { get; set; }

        /// <summary>
        /// The skill groups.
        /// </summary>
        public IList<IEnumerable<SkillData>> Skills { get; set; }

        /// <summary>
        /// The bonuses that are included in this reward.
        /// </summary>
        public PlayerRewardMetadata Metadata { get; set; }

        /// <summary>
        /// Adds the other reward into this one. The other reward's VIP subscription replaces this
        /// one's only when it has one.
        /// </summary>
        public void AddReward(PlayerReward reward)
        {
            this.Money = this.Money + reward.Money;
            this.SkillPoints += reward.SkillPoints;
            this.GameRating += reward.GameRating;
            if (!string.IsNullOrEmpty(reward.VipSubscriptionId))
            {
                this.VipSubscriptionId = reward.VipSubscriptionId;
            }

            foreach (var skills in reward.Skills)
            {
                this.Skills.Add(skills);
            }

            if (reward.Metadata != null)
            {
                foreach (var bonus in reward.Metadata.RewardBonuses)
                {
                    this.Metadata.AddRewardBonus(bonus);
                }
            }
        }

        public bool HasComponent(PlayerRewardComponent component)
        {
            switch (component)
            {
                case PlayerRewardComponent.Gold:
                    return this.Money.Real > 0;
                case PlayerRewardComponent.Cash:
                    return this.Money.Virtual > 0;
                case PlayerRewardComponent.SkillPoints:
                    return this.SkillPoints > 0;
                case PlayerRewardComponent.Skills:
                    return this.Skills.Any(group => group.Any());
                case PlayerRewardComponent.VipSubscripton:
                    return !string.IsNullOrEmpty(this.VipSubscriptionId);
                default:
                    return false;
            }
        }

        /// <summary>
        /// The components this reward has, in the order of <see cref="PlayerRewardComponent"/>.
        /// </summary>
        public IList<PlayerRewardComponent> GetComponents()
        {
            var components = new List<PlayerRewardComponent>();
            foreach (PlayerRewardComponent component in System.Enum.GetValues(typeof(PlayerRewardComponent)))
            {
                if (this.HasComponent(component))
                {
                    components.Add(component);
                }
            }

            return components;
        }

        /// <summary>
        /// True when the reward gives nothing, not even game rating.
        /// </summary>
        public bool IsEmpty()
        {
            return this.GameRating == 0 && this.GetComponents().Count == 0;
        }
    }
}
