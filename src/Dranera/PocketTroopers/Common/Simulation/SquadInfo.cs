using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// A squad in a battle: its army's name, its soldiers and the consumable actions it can use
    /// while preparing the battle.
    /// </summary>
    public sealed class SquadInfo
    {
        public SquadInfo()
        {
            this.Soldiers = new List<SoldierInfo>();
        }

        public Camp Camp { get; set; }

        /// <summary>
        /// The army's name.
        /// </summary>
        public string Name { get; set; }

        public List<SoldierInfo> Soldiers { get; set; }

        /// <summary>
        /// Every soldier of the squad, the dead and the friends' reinforcements included.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<SoldierInfo> AllSoldiers
        {
            get { return this.Soldiers; }
        }

        /// <summary>
        /// The enemy soldier that the squad's air strike targets, or null.
        /// </summary>
        public SoldierIdentity AirStrikeTarget { get; set; }

        public BattleConsumableAction AirStrike { get; set; }

        public BattleConsumableAction Healing { get; set; }

        public BattleConsumableAction Resurrection { get; set; }

        public BattleConsumableAction FriendHelp { get; set; }
    }
}
