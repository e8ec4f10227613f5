using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// The two squads of a battle wave: the attacker (the player's side) and the defender.
    /// </summary>
    public sealed class BattleInfo
    {
        public SquadInfo AttackerSquad { get; set; }

        public SquadInfo DefenderSquad { get; set; }

        /// <summary>
        /// The wave of a multiwave battle, from 0.
        /// </summary>
        public int WaveIndex { get; set; }

        /// <summary>
        /// Both squads, attacker first.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<SquadInfo> Squads
        {
            get
            {
                yield return this.AttackerSquad;
                yield return this.DefenderSquad;
            }
        }

        /// <summary>
        /// The squad of the camp.
        /// </summary>
        public SquadInfo GetSquad(Camp camp)
        {
            return camp == Camp.Attacker ? this.AttackerSquad : this.DefenderSquad;
        }

        /// <summary>
        /// The soldiers of the camp's squad.
        /// </summary>
        public IEnumerable<SoldierInfo> GetSoldiers(Camp camp)
        {
            SquadInfo squad = this.GetSquad(camp);
            return squad == null ? Enumerable.Empty<SoldierInfo>() : squad.Soldiers;
        }
    }
}
