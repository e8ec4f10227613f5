using System;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// Asks to collect the defense reward of a battle report.
    /// </summary>
    public sealed class CollectDefenseRewardEventArgs : EventArgs
    {
        public CollectDefenseRewardEventArgs(string battleId)
        {
            this.BattleId = battleId;
        }

        public string BattleId { get; private set; }
    }
}
