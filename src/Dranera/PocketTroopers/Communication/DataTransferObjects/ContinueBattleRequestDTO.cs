using System.Collections.Generic;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// Asks the server to fight the prepared battle.
    /// </summary>
    public class ContinueBattleRequestDTO
    {
        /// <summary>
        /// Each soldier id with the id of the soldier it attacks first.
        /// </summary>
        public List<KeyValuePair<int, int>> DefaultTargets { get; set; }
    }
}
