using Newtonsoft.Json;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// An amount of money and skill points, e.g. a price paid in either.
    /// </summary>
    public sealed class PlayerResource
    {
        public PlayerResource()
        {
            this.Money = Money.Zero;
        }

        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Money Money { get; set; }

        public int SkillPoints { get; set; }
    }
}
