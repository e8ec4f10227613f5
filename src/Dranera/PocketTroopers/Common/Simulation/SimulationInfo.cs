using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// A battle as the server simulated it: the squads at the start of the wave and the log of
    /// actions that the client plays back. The outcome is the server's; the client only shows it.
    /// </summary>
    public sealed class SimulationInfo
    {
        public SimulationInfo()
        {
            this.ActionsLog = new List<ActionLog>();
        }

        public BattleInfo BattleInfo { get; set; }

        /// <summary>
        /// The actions in the order they happened.
        /// </summary>
        public List<ActionLog> ActionsLog { get; set; }
    }
}
