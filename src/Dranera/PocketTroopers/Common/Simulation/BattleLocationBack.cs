using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// The backdrop of a battle: its location and the segments of the location's background that
    /// are shown.
    /// </summary>
    public sealed class BattleLocationBack
    {
        public BattleLocationBack(BattleLocationName locationName)
        {
            this.LocationName = locationName;
            this.Segments = new int[0];
        }

        public BattleLocationName LocationName { get; private set; }

        public IEnumerable<int> Segments { get; set; }
    }
}
